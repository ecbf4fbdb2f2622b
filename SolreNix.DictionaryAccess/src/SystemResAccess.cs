/*
 * Looks up one system resource text by page URL, string key and culture, and keeps the results in
 * a static dictionary keyed "pageUrl.stringKey.culture", with each part trimmed. CacheHelper.Get
 * receives three delegates: a lookup in that dictionary, a database load, and an add to the
 * dictionary. The database load resolves ISystemRes from the container and maps the first row it
 * returns with FillSystemResInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace SolreNix.DictionaryAccess
{
    public static class SystemResAccess
    {
        private static Dictionary<string, Models.SystemResInfo> dicSystemResAccess;
        /// <summary>
        /// Adds the current culture name, so callers need only the page and key.
        /// </summary>
        internal static Models.SystemResInfo GetSystemResDicInfo(string pageUrl, string stringKey)
        {
            return GetSystemResDicInfo(pageUrl, stringKey, Common.GetCurrentCultureName());
        }

        internal static Models.SystemResInfo GetSystemResDicInfo(string pageUrl, string stringKey, string culture)
        {
            // Creating the dictionary here means the delegates below never touch a null
            // dictionary; a null pageUrl, stringKey or culture throws at Trim.
            if (dicSystemResAccess == null)
            {
                dicSystemResAccess = new Dictionary<string, Models.SystemResInfo>();
            }
            return CacheHelper.Get<Models.SystemResInfo>(
               (out Models.SystemResInfo data) =>
               {
                   // For example, " Home.aspx ", "Title" and "en-US" form the key
                   // "Home.aspx.Title.en-US".
                   if (dicSystemResAccess.ContainsKey(pageUrl.Trim() + "." + stringKey.Trim() + "." + culture.Trim()))
                   {
                       data = dicSystemResAccess[pageUrl.Trim() + "." + stringKey.Trim() + "." + culture.Trim()];
                       return true;
                   }
                   else
                   {
                       data = null;
                       return false;
                   }
               },
               () => GetSystemResInfoFromDB(pageUrl,stringKey,culture),
               data => dicSystemResAccess.Add(pageUrl.Trim() + "." + stringKey.Trim() + "." + culture.Trim(), data)
            );
        }

        /// <summary>
        /// Returns null when no row matches; only the first row is read, and any later rows are
        /// ignored.
        /// </summary>
        internal static Models.SystemResInfo GetSystemResInfoFromDB(string pageUrl, string stringKey,string culture)
        {
            Models.SystemResInfo vInfo = null;
            try
            {
                Services.ISystemRes iRes = Framework.Core.Web.Container.UContainer.Resolve<Services.ISystemRes>();

                IDataReader iReader = iRes.GetSystemResInfoReader(pageUrl.Trim(), stringKey.Trim(), culture.Trim());
                if (iReader.Read())
                {
                    vInfo = FillSystemResInfo(iReader);
                }
                iReader.Close();
            }
            catch (Exception ex)
            {
                vInfo = null;
                throw ex;
            }
            return vInfo;
        }

        /// <summary>
        /// Copies each column only when it is not DBNull, so a null column leaves that property as
        /// it was after construction; values are trimmed.
        /// </summary>
        private static Models.SystemResInfo FillSystemResInfo(IDataReader pDRInfo)
        {
            Models.SystemResInfo vInfo = new Models.SystemResInfo();
            try
            {

                if (pDRInfo["vCulture"] != DBNull.Value) { vInfo.Culture = pDRInfo["vCulture"].ToString().Trim(); }

                if (pDRInfo["vPageUrl"] != DBNull.Value) { vInfo.PageUrl = pDRInfo["vPageUrl"].ToString().Trim(); }
                if (pDRInfo["vStringKey"] != DBNull.Value) { vInfo.StringKey = pDRInfo["vStringKey"].ToString().Trim(); }
                if (pDRInfo["vDesc"] != DBNull.Value) { vInfo.Desc = pDRInfo["vDesc"].ToString().Trim(); }


            }
            catch (Exception ex)
            {
                vInfo = null;
                throw ex;
            }
            return vInfo;
        }

    }
}
