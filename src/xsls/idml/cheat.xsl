<?xml version="1.0" encoding="utf-8"?>
<!-- IDML: sdlxliff -> a copy whose source and seg-source text show each character of $codexml as its code text -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" xmlns:xs="http://www.w3.org/2001/XMLSchema" xmlns:f="urn:local-functions" exclude-result-prefixes="x xs f">
  <xsl:param name="output"/>
  <xsl:param name="codexml"/>
  <xsl:variable name="codes" select="doc($codexml)/codes/code"/>
  <xsl:function name="f:encode" as="xs:string">
    <xsl:param name="text" as="xs:string"/>
    <xsl:param name="codes" as="element()*"/>
    <xsl:sequence select="if (empty($codes)) then $text else f:encode(replace($text, $codes[1]/@char, $codes[1]/@text, 'q'), subsequence($codes, 2))"/>
  </xsl:function>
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
  <xsl:template match="x:source//text() | x:seg-source//text()">
    <xsl:value-of select="f:encode(., $codes)"/>
  </xsl:template>
</xsl:stylesheet>
