<?xml version="1.0" encoding="utf-8"?>
<!-- The medical office's practice home page from the dashboard's "links" rows (section, id, description) and the "browser" element. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes" />

  <xsl:template match="/">
    <html>
      <head>
        <title>Practice Home</title>
        <style type="text/css">
          body { font-family: Tahoma, Arial, sans-serif; font-size: 8pt; margin: 8px; }
          h3 { font-size: 9pt; margin: 8px 0 4px 0; border-bottom: 1px solid #9ab; }
          ul { margin: 0; padding-left: 16px; }
          a.disabled { color: #888; }
          table.indicators th { text-align: left; }
          .hidden { display: none; }
        </style>
        <script type="text/javascript"><![CDATA[
          function $(selector) {
            var element = document.getElementById(selector.replace('#', ''));
            return { html: function (value) { if (value === undefined) return element ? element.innerHTML : null; if (element) element.innerHTML = value; } };
          }
          function showPanel(name) {
            var panels = ['panelMonth', 'panelQuarter', 'panelYear'];
            for (var i = 0; i < panels.length; i++)
              document.getElementById(panels[i]).className = panels[i] == name ? '' : 'hidden';
          }
          function switchPanelsM() { showPanel('panelMonth'); }
          function switchPanelsQ() { showPanel('panelQuarter'); }
          function switchPanelsY() { showPanel('panelYear'); }
          function showUpgradeWarning(imageUrl) {
            document.getElementById('upgradeWarningImage').src = imageUrl;
            document.getElementById('upgradeWarning').className = '';
          }
          function hideUpgradeWarning() { document.getElementById('upgradeWarning').className = 'hidden'; }
        ]]></script>
      </head>
      <body>
        <div id="upgradeWarning" class="hidden">
          <img id="upgradeWarningImage" alt="" />
          <a href="action:showwindowseolhelp">Learn more</a> | <a href="action:hideupgradewarning">Hide</a>
        </div>
        <table width="100%" cellspacing="0" cellpadding="4" border="0">
          <tr>
            <td valign="top">
              <xsl:call-template name="todo" />
            </td>
            <td width="276" valign="top">
              <xsl:call-template name="workflow" />
            </td>
          </tr>
          <tr>
            <td valign="top">
              <xsl:call-template name="chart" />
            </td>
            <td width="276" valign="top">
              <h3>Key Indicators</h3>
              <a href="javascript:switchPanelsM()">Month</a> | <a href="javascript:switchPanelsQ()">Quarter</a> | <a href="javascript:switchPanelsY()">Year</a>
              <div id="panelMonth"></div>
              <div id="panelQuarter" class="hidden"></div>
              <div id="panelYear" class="hidden"></div>
              <div id="lastUpdatedDateTime"></div>
              <a href="section:reports">Reports</a>
            </td>
          </tr>
        </table>
      </body>
    </html>
  </xsl:template>

  <!-- The to-do lists: setting up the practice (todo1), the work waiting (todo2) and the reviews (todo3). -->
  <xsl:template name="todo">
    <xsl:if test="//links[section='todo1']">
      <h3>Set Up Your Practice</h3>
      <ul>
        <xsl:for-each select="//links[section='todo1']">
          <li><xsl:value-of select="description" disable-output-escaping="yes" /></li>
        </xsl:for-each>
      </ul>
    </xsl:if>
    <h3>To Do <a href="action:refreshtodolist">Refresh</a></h3>
    <ul>
      <xsl:for-each select="//links[section='todo2' or section='todo3']">
        <li><xsl:value-of select="description" disable-output-escaping="yes" /></li>
      </xsl:for-each>
    </ul>
    <div id="todolist-lastUpdatedDateTime"></div>
  </xsl:template>

  <!-- The everyday tasks; a link the user may not open is shown greyed and answers with its message. -->
  <xsl:template name="workflow">
    <h3>Workflow</h3>
    <ul>
      <xsl:for-each select="//links[section='workflow']">
        <li>
          <a href="section:{id}">
            <xsl:if test="securityBlocked='true'"><xsl:attribute name="class">disabled</xsl:attribute></xsl:if>
            <xsl:choose>
              <xsl:when test="id='newpatient'">New Patient</xsl:when>
              <xsl:when test="id='findpatient'">Find Patient</xsl:when>
              <xsl:when test="id='scheduleappointment'">Schedule Appointment</xsl:when>
              <xsl:when test="id='dailycalendar'">Daily Calendar</xsl:when>
              <xsl:when test="id='workweekcalendar'">Workweek Calendar</xsl:when>
              <xsl:when test="id='monthlycalendar'">Monthly Calendar</xsl:when>
              <xsl:when test="id='newencounter'">New Encounter</xsl:when>
              <xsl:when test="id='trackencounterstatus'">Track Encounter Status</xsl:when>
              <xsl:when test="id='generatereports'">Reports</xsl:when>
              <xsl:when test="id='practicesettings'">Practice Settings</xsl:when>
              <xsl:otherwise><xsl:value-of select="id" /></xsl:otherwise>
            </xsl:choose>
          </a>
        </li>
      </xsl:for-each>
    </ul>
  </xsl:template>

  <!-- The payment velocity chart (DRO against the benchmark) and the income chart, one shown at a time. -->
  <xsl:template name="chart">
    <table width="100%" border="0">
      <tr>
        <td><h3 id="chart_title">Payment Velocity</h3></td>
        <td align="right"><a href="https://helpme.velvato.com/Velvato_PM/03_Dashboard_Overview/Payment_Velocity_and_Dashboard_Charts">Help</a></td>
        <td align="right"><a href="action:switchchart"><img id="toggle_chart_button" alt="Switch chart" border="0" /></a></td>
      </tr>
    </table>
    <div id="chart_content_dro">
      <a href="section:dro_report">
        Days in A/R: <xsl:value-of select="//links[id='practice_dro']/description" />
        (benchmark <xsl:value-of select="//links[id='benchmark_dro']/description" />)
      </a>
    </div>
    <div id="chart_content_income">
      <a href="section:chartlink"><img src="{//links[id='chartlink']/description}" alt="Income" border="0" /></a>
    </div>
  </xsl:template>
</xsl:stylesheet>
