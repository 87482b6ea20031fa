<?xml version="1.0" encoding="utf-8"?>
<!-- sdlxliff -> skeleton: a copy of the sdlxliff -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:param name="output"/>
  <xsl:template match="/">
    <xsl:result-document href="{$output}">
      <xsl:copy-of select="."/>
    </xsl:result-document>
  </xsl:template>
</xsl:stylesheet>
