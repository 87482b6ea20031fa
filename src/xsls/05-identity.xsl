<?xml version="1.0" encoding="utf-8"?>
<!-- sdlxliff -> a copy whose external-file href is $externalPath -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" exclude-result-prefixes="x">
  <xsl:param name="output"/>
  <xsl:param name="externalPath"/>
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
  <xsl:template match="x:external-file/@href">
    <xsl:attribute name="href" select="$externalPath"/>
  </xsl:template>
</xsl:stylesheet>
