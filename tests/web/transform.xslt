<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:n="http://www.biomni.com/Schemas" exclude-result-prefixes="n">
  <xsl:param name="title" />
  <xsl:template match="/">
    <div>
      <h1><xsl:value-of select="$title" /></h1>
      <xsl:for-each select="n:BXML/n:RequestHeader/n:UserFields/n:UserField[n:SingleValueType]">
        <p><xsl:value-of select="n:FieldName" /></p>
      </xsl:for-each>
    </div>
  </xsl:template>
</xsl:stylesheet>
