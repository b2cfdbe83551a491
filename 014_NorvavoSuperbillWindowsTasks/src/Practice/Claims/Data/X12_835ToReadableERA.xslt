<?xml version="1.0" encoding="utf-8"?>
<!-- An ERA (X12 835, one element per segment as the broker gives it: <x12><CLP><CLP01/>...</CLP>...</x12>)
     as a remittance advice: the payer, payee and payment, then each claim with its service lines and
     adjustments. Adjustment reasons and remarks are described from <adjustmentReasons>/<remittanceRemarks>
     when the screen appends them; showlinks makes the claim numbers links to the claims. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />
  <xsl:param name="showlinks" select="false()" />

  <!-- An adjustment or remark belongs to the claim or service line just before it. -->
  <xsl:key name="underLine" match="CAS|LQ" use="generate-id(preceding-sibling::*[self::SVC or self::CLP][1])" />
  <xsl:key name="underClaim" match="SVC" use="generate-id(preceding-sibling::CLP[1])" />

  <xsl:template match="/x12">
    <html>
      <head>
        <style>body { font-family: Arial; font-size: 9pt; } table { border-collapse: collapse; } td, th { padding: 2px 8px; text-align: left; } .amount { text-align: right; }</style>
      </head>
      <body>
        <h3>Remittance Advice</h3>
        <table>
          <tr><th>Payer</th><td><xsl:value-of select="N1[N101='PR']/N102" /></td></tr>
          <tr><th>Payee</th><td><xsl:value-of select="N1[N101='PE']/N102" /></td></tr>
          <tr><th>Payment</th><td><xsl:value-of select="BPR/BPR02" /></td></tr>
          <tr><th>Check/EFT number</th><td><xsl:value-of select="TRN/TRN02" /></td></tr>
          <tr><th>Payment date</th><td><xsl:value-of select="BPR/BPR16" /></td></tr>
        </table>
        <xsl:apply-templates select="CLP" />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="CLP">
    <h4>
      <xsl:text>Claim </xsl:text>
      <xsl:choose>
        <xsl:when test="$showlinks = true() or $showlinks = 'True' or $showlinks = 'true'">
          <a href="task:Claim Detail?{CLP01}"><xsl:value-of select="CLP01" /></a>
        </xsl:when>
        <xsl:otherwise><xsl:value-of select="CLP01" /></xsl:otherwise>
      </xsl:choose>
      <xsl:text> (payer claim </xsl:text><xsl:value-of select="CLP07" /><xsl:text>, status </xsl:text><xsl:value-of select="CLP02" /><xsl:text>)</xsl:text>
    </h4>
    <table border="1">
      <tr><th>Procedure</th><th>Charged</th><th>Paid</th><th>Units</th><th>Adjustments</th></tr>
      <xsl:for-each select="key('underClaim', generate-id())">
        <tr>
          <td><xsl:value-of select="substring-after(SVC01, ':')" /></td>
          <td class="amount"><xsl:value-of select="SVC02" /></td>
          <td class="amount"><xsl:value-of select="SVC03" /></td>
          <td class="amount"><xsl:value-of select="SVC05" /></td>
          <td><xsl:apply-templates select="key('underLine', generate-id())" /></td>
        </tr>
      </xsl:for-each>
      <tr>
        <th>Claim</th>
        <td class="amount"><xsl:value-of select="CLP03" /></td>
        <td class="amount"><xsl:value-of select="CLP04" /></td>
        <td />
        <td>
          <xsl:if test="CLP05 != ''">Patient responsibility <xsl:value-of select="CLP05" /><br /></xsl:if>
          <xsl:apply-templates select="key('underLine', generate-id())" />
        </td>
      </tr>
    </table>
  </xsl:template>

  <!-- A CAS segment holds up to six reason/amount pairs after its group code. -->
  <xsl:template match="CAS">
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS02" /><xsl:with-param name="amount" select="CAS03" /></xsl:call-template>
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS05" /><xsl:with-param name="amount" select="CAS06" /></xsl:call-template>
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS08" /><xsl:with-param name="amount" select="CAS09" /></xsl:call-template>
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS11" /><xsl:with-param name="amount" select="CAS12" /></xsl:call-template>
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS14" /><xsl:with-param name="amount" select="CAS15" /></xsl:call-template>
    <xsl:call-template name="reason"><xsl:with-param name="code" select="CAS17" /><xsl:with-param name="amount" select="CAS18" /></xsl:call-template>
  </xsl:template>

  <xsl:template name="reason">
    <xsl:param name="code" />
    <xsl:param name="amount" />
    <xsl:if test="string($code) != ''">
      <xsl:value-of select="concat(CAS01, $code, ' ', $amount)" />
      <xsl:variable name="description" select="/x12/adjustmentReasons/reason[@code = $code]/@description" />
      <xsl:if test="$description"><xsl:text>: </xsl:text><xsl:value-of select="$description" /></xsl:if>
      <br />
    </xsl:if>
  </xsl:template>

  <xsl:template match="LQ">
    <xsl:text>Remark </xsl:text><xsl:value-of select="LQ02" />
    <xsl:variable name="code" select="LQ02" />
    <xsl:variable name="description" select="/x12/remittanceRemarks/remark[@code = $code]/@description" />
    <xsl:if test="$description"><xsl:text>: </xsl:text><xsl:value-of select="$description" /></xsl:if>
    <br />
  </xsl:template>
</xsl:stylesheet>
