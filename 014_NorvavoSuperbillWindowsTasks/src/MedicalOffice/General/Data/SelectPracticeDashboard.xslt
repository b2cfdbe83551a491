<?xml version="1.0" encoding="utf-8"?>
<!-- The practices the user may open (the practice summary's PRACTICES rows); a click opens the practice at its home. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />

  <xsl:template match="/">
    <html>
      <head>
        <title>Select Practice to Open</title>
        <style type="text/css">
          body { font-family: Tahoma, Arial, sans-serif; font-size: 8pt; margin: 8px; }
          h3 { font-size: 9pt; margin: 8px 0 4px 0; border-bottom: 1px solid #9ab; }
        </style>
      </head>
      <body>
        <h3>Select a practice to open</h3>
        <ul>
          <xsl:for-each select="/*/PRACTICES">
            <xsl:sort select="Name" />
            <li><a href="practice://{PracticeID}/"><xsl:value-of select="Name" /></a></li>
          </xsl:for-each>
        </ul>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
