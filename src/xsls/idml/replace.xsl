<?xml version="1.0" encoding="utf-8"?>
<!-- IDML: skeleton + translated XML ($xml) -> as 04-replace.xsl, with the code texts of $codexml turned back into their characters; a trans-unit carrying a term-sheet row takes that row's target-language cell, where it is not empty -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" xmlns:xs="http://www.w3.org/2001/XMLSchema" xmlns:f="urn:local-functions" exclude-result-prefixes="x xs f">
  <xsl:param name="output"/>
  <xsl:param name="xml"/>
  <xsl:param name="codexml"/>
  <xsl:variable name="segments" select="doc($xml)"/>
  <xsl:variable name="codes" select="doc($codexml)/codes/code"/>
  <xsl:key name="segment" match="segment" use="@id"/>
  <xsl:function name="f:decode" as="xs:string">
    <xsl:param name="text" as="xs:string"/>
    <xsl:param name="codes" as="element()*"/>
    <xsl:sequence select="if (empty($codes)) then $text else f:decode(replace($text, $codes[1]/@text, $codes[1]/@char, 'q'), subsequence($codes, 2))"/>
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
  <xsl:template match="text()">
    <xsl:value-of select="f:decode(., $codes)"/>
  </xsl:template>
  <xsl:template match="x:trans-unit/test"/>
  <xsl:template match="x:target//x:mrk[@mtype = 'seg']">
    <xsl:variable name="lang" select="ancestor::x:file[1]/@target-language"/>
    <xsl:variable name="cell" select="string(ancestor::x:trans-unit[1]/test/*[name() = $lang])"/>
    <xsl:copy>
      <xsl:copy-of select="@*"/>
      <xsl:value-of select="f:decode(if ($cell != '') then $cell else string(key('segment', concat(ancestor::x:trans-unit[1]/@id, '_', @mid), $segments)), $codes)"/>
    </xsl:copy>
  </xsl:template>
</xsl:stylesheet>
