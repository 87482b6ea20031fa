<?xml version="1.0" encoding="utf-8"?>
<!-- skeleton + translated XML ($xml) -> a copy of the skeleton whose target mrks hold the text of the segment with the same id -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" exclude-result-prefixes="x">
  <xsl:param name="output"/>
  <xsl:param name="xml"/>
  <xsl:param name="codexml"/>
  <xsl:variable name="segments" select="doc($xml)"/>
  <xsl:key name="segment" match="segment" use="@id"/>
  <xsl:template match="/">
    <xsl:result-document href="{$output}">
      <xsl:apply-templates/>
    </xsl:result-document>
  </xsl:template>
  <xsl:template match="@* | node()">
    <xsl:copy>
      <xsl:apply-templates select="@* | node()"/>
    </xsl:copy>
  </xsl:template>
  <xsl:template match="x:target//x:mrk[@mtype = 'seg']">
    <xsl:copy>
      <xsl:copy-of select="@*"/>
      <xsl:value-of select="key('segment', concat(ancestor::x:trans-unit[1]/@id, '_', @mid), $segments)"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
