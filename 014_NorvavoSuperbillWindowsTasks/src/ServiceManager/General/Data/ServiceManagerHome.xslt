<?xml version="1.0" encoding="utf-8"?>
<!-- A home page's sections (sections/section rows: id, image, name, description, taskname), each a "section:ID" link. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" />
  <xsl:template match="/">
    <html>
      <body style="font-family: Tahoma, sans-serif; font-size: 9pt">
        <table cellspacing="8">
          <xsl:for-each select="//section">
            <xsl:sort select="id" data-type="number" />
            <tr>
              <td valign="top"><xsl:if test="image != ''"><img src="{image}" /></xsl:if></td>
              <td><a href="section:{id}"><b><xsl:value-of select="name" /></b></a><br /><xsl:value-of select="description" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
