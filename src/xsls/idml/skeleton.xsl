<?xml version="1.0" encoding="utf-8"?>
<!-- IDML: the cheat output -> skeleton: a copy in which a trans-unit whose source text is in the term sheet's ($osdfile) source-language column carries a copy of that row -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" exclude-result-prefixes="x">
  <xsl:param name="output"/>
  <xsl:param name="osdfile"/>
  <!-- the first row is the header row -->
  <xsl:variable name="rows" select="doc($osdfile)/root/test[position() > 1]"/>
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
  <xsl:template match="x:trans-unit">
    <xsl:variable name="lang" select="ancestor::x:file[1]/@source-language"/>
    <xsl:variable name="source" select="string(x:source)"/>
    <xsl:copy>
      <xsl:apply-templates select="@* | node()"/>
      <xsl:copy-of select="$rows[*[name() = $lang] = $source][1]"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
