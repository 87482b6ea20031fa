<?xml version="1.0" encoding="utf-8"?>
<!-- sdlxliff -> the XML for translation: one segment per seg-source mrk, id = {trans-unit id}_{mid} -->
<xsl:stylesheet version="2.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:x="urn:oasis:names:tc:xliff:document:1.2" exclude-result-prefixes="x">
  <xsl:param name="output"/>
  <xsl:template match="/">
    <xsl:result-document href="{$output}">
      <segments>
        <xsl:for-each select="//x:trans-unit/x:seg-source//x:mrk[@mtype = 'seg']">
          <segment id="{ancestor::x:trans-unit[1]/@id}_{@mid}"><xsl:value-of select="."/></segment>
        </xsl:for-each>
      </segments>
    </xsl:result-document>
  </xsl:template>
</xsl:stylesheet>
