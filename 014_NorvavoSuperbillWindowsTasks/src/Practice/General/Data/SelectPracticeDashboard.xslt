<?xml version="1.0" encoding="utf-8"?>
<!-- The practices the user may open (PRACTICES rows), with shortcuts into each practice that the "security" element allows. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />

  <xsl:variable name="security" select="/*/security" />

  <xsl:template match="/">
    <html>
      <head>
        <title>Select Practice to Open</title>
        <style type="text/css">
          body { font-family: Tahoma, Arial, sans-serif; font-size: 8pt; margin: 8px; }
          h3 { font-size: 9pt; margin: 8px 0 4px 0; border-bottom: 1px solid #9ab; }
          td { padding: 2px 8px 2px 0; }
        </style>
      </head>
      <body>
        <h3>Select a practice to open</h3>
        <table border="0" cellspacing="0">
          <xsl:for-each select="/*/PRACTICES">
            <xsl:sort select="Name" />
            <tr>
              <td><a href="practice:{PracticeID}/"><xsl:value-of select="Name" /></a></td>
              <td>
                <xsl:if test="$security/@patient='True'"><a href="practice:{PracticeID}/Patient%20Browser">Patients</a> </xsl:if>
                <xsl:if test="$security/@encounter='True'"><a href="practice:{PracticeID}/Encounter%20Browser">Encounters</a> </xsl:if>
                <xsl:if test="$security/@claim='True'"><a href="practice:{PracticeID}/Claim%20Browser">Claims</a> </xsl:if>
                <xsl:if test="$security/@claim='True'"><a href="practice:{PracticeID}/Claim%20Browser?filter=rejections">Rejections</a> </xsl:if>
                <xsl:if test="$security/@payment='True'"><a href="practice:{PracticeID}/Payment%20Browser">Payments</a> </xsl:if>
                <xsl:if test="$security/@payment='True'"><a href="practice:{PracticeID}/Payment%20Browser?onlinetab=1">Online Payments</a> </xsl:if>
                <xsl:if test="$security/@doctor='True'"><a href="practice:{PracticeID}/Provider%20Browser">Providers</a> </xsl:if>
                <xsl:if test="$security/@task='True'"><a href="practice:{PracticeID}/User%20Task%20Browser">Tasks</a></xsl:if>
              </td>
            </tr>
          </xsl:for-each>
        </table>
        <p>
          <a href="newpractice:">Add a new practice</a> |
          <a href="companysettings:">Company settings</a>
        </p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
