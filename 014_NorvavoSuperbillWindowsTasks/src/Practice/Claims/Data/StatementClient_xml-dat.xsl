<?xml version="1.0" encoding="utf-8"?>
<!-- A stored statement (format 1 XML, wrapped in <batch>) as print text: each statement's fields, one
     "name: value" line each, nested fields indented. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text" encoding="utf-8" />

  <xsl:template match="/batch">
    <xsl:for-each select="*">
      <xsl:apply-templates select="." />
      <xsl:text>&#13;&#10;</xsl:text>
    </xsl:for-each>
  </xsl:template>

  <xsl:template match="*">
    <xsl:param name="indent" select="''" />
    <xsl:value-of select="concat($indent, local-name())" />
    <xsl:if test="not(*)"><xsl:value-of select="concat(': ', normalize-space(.))" /></xsl:if>
    <xsl:text>&#13;&#10;</xsl:text>
    <xsl:apply-templates select="*">
      <xsl:with-param name="indent" select="concat($indent, '  ')" />
    </xsl:apply-templates>
  </xsl:template>
</xsl:stylesheet>
