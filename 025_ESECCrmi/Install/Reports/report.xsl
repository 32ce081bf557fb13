<?xml version="1.0" encoding="utf-8"?>
<!-- The risk assessment report: a device scan result (the risk assessment page adds each scanned
     computer's RiskFactors attribute) as one HTML page. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />

  <xsl:template match="/*">
    <html>
      <head>
        <title>Risk assessment report</title>
        <style type="text/css">
          body { font-family: Arial, sans-serif; font-size: 10pt; }
          table { border-collapse: collapse; }
          th, td { border: 1px solid #c0c0c0; padding: 2px 6px; text-align: left; }
        </style>
      </head>
      <body>
        <h1>Risk assessment report</h1>
        <table>
          <tr><th>Risk level</th><td><xsl:value-of select="RiskLevel" /> / 10</td></tr>
          <tr><th>Scan time</th><td><xsl:value-of select="Time" /></td></tr>
          <tr><th>Duration</th><td><xsl:value-of select="Duration" /></td></tr>
          <tr><th>Target</th><td><xsl:value-of select="Target" /></td></tr>
          <tr><th>Scanned endpoints</th><td><xsl:value-of select="NrScanned" /></td></tr>
          <tr><th>Successful scans</th><td><xsl:value-of select="NrSuccess" /></td></tr>
          <tr><th>Protected endpoints</th><td><xsl:value-of select="NrProt" /></td></tr>
          <tr><th>Devices discovered</th><td><xsl:value-of select="NrDevs" /></td></tr>
          <tr><th>Devices connected</th><td><xsl:value-of select="NrConnDevs" /></td></tr>
        </table>

        <h2>Computers</h2>
        <table>
          <tr><th>Computer</th><th>Status</th><th>Risk level</th><th>Risk factors</th><th>Devices</th></tr>
          <xsl:for-each select="//Result">
            <xsl:sort select="Computer/@RiskLevel" data-type="number" order="descending" />
            <tr>
              <td><xsl:value-of select="Computer" /></td>
              <td>
                <xsl:choose>
                  <xsl:when test="Computer/@Scanned = '0'">Not scanned</xsl:when>
                  <xsl:when test="Computer/@Protected = '1' and Computer/@LastVersionAgent = '1'">Protected</xsl:when>
                  <xsl:otherwise>Unprotected</xsl:otherwise>
                </xsl:choose>
              </td>
              <td><xsl:value-of select="Computer/@RiskLevel" /></td>
              <td><xsl:value-of select="Computer/@RiskFactors" /></td>
              <td><xsl:value-of select="count(Devices/Device)" /></td>
            </tr>
          </xsl:for-each>
        </table>

        <h2>Devices</h2>
        <table>
          <tr><th>Computer</th><th>Device</th><th>Threat</th><th>Connected</th><th>Letter</th><th>Serial</th></tr>
          <xsl:for-each select="//Result/Devices/Device">
            <tr>
              <td><xsl:value-of select="../../Computer" /></td>
              <td><xsl:value-of select="DeviceName" /></td>
              <td>
                <xsl:choose>
                  <xsl:when test="TLevel = '1'">High</xsl:when>
                  <xsl:when test="TLevel = '2'">Medium</xsl:when>
                  <xsl:when test="TLevel = '3'">Low</xsl:when>
                </xsl:choose>
              </td>
              <td>
                <xsl:choose>
                  <xsl:when test="Connected = '1'">Yes</xsl:when>
                  <xsl:otherwise>No</xsl:otherwise>
                </xsl:choose>
              </td>
              <td><xsl:value-of select="Letter" /></td>
              <td><xsl:value-of select="Serial" /></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
