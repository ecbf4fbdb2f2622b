// Stand-in for the site's client of the Hubble search server: DocIndex searches the documents'
// full-text index, DocIndexKw the index of search keywords. No Hubble server runs here, so each
// search finds nothing: an empty list, a total of 0, 0 ms and no query text.
using System.Collections.Generic;
using LogicLayer.Model;

public class DocIndex
{
    /// <summary>按关键字检索文档（搜索页）</summary>
    public static List<FlexPaperInfo> Search(string filePath, string searchType, string keywords, int pageSize,
        int pageIndex, string orderBy, int fileType, ref int recordCount, ref long elapsedMilliseconds, ref string sql,
        int type, int isPrivate, string openType)
    {
        recordCount = 0;
        elapsedMilliseconds = 0;
        sql = string.Empty;
        return new List<FlexPaperInfo>();
    }

    /// <summary>按分类与条件列出文档（分类列表页）</summary>
    public static List<FlexPaperInfo> SearchList(string condition, string where, string nodeCode, int pageSize,
        int pageIndex, string orderBy, ref int recordCount, ref long elapsedMilliseconds)
    {
        recordCount = 0;
        elapsedMilliseconds = 0;
        return new List<FlexPaperInfo>();
    }
}

public class DocIndexKw
{
    /// <summary>检索搜索热词</summary>
    public static List<BookKeyWordsInfo> SearchKeyWords(string filePath, string searchType, string keywords, int pageSize,
        int pageIndex, string orderBy, ref int recordCount, ref long elapsedMilliseconds, ref string sql)
    {
        recordCount = 0;
        elapsedMilliseconds = 0;
        sql = string.Empty;
        return new List<BookKeyWordsInfo>();
    }
}
