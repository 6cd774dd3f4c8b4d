/*
 * Four assembly-level attributes whose constructors write their arguments straight into the shared
 * Components.AppConfig object rather than keeping them on the attribute. The values therefore land
 * only when something instantiates the attribute. TSApplication's constructor does that by looking
 * each one up on the entry assembly with Attribute.GetCustomAttribute. A custom AppConfig returned
 * from InitCustomConfig during OnStartup can later overwrite these values.
 */
using System;
using System.IO;

namespace AppService
{
    /// <summary>
    /// 程序全局配置
    /// </summary>
    public class LanguageConfiguratorAttribute : Attribute
    {
        /// <summary>
        /// 程序全局配置
        /// </summary>
        /// <param name="regKey">设置和记录LanguageService的键值</param>
        public LanguageConfiguratorAttribute(string regKey)
        {
            // The key is stored as given, and TSApplication.OnStartup later passes
            // AppConfig.Language_Register to the language service.
            Component.Components.AppConfig.Language_Register = regKey;
        }
    }

    /// <summary>
    /// 程序全局配置
    /// </summary>
    public class GAConfiguratorAttribute : Attribute
    {
        /// <summary>
        /// 程序全局配置
        /// </summary>
        /// <param name="id">GA标识</param>
        public GAConfiguratorAttribute(string id)
        {
            Component.Components.AppConfig.GA_Id = id;
        }
    }

    /// <summary>
    /// 程序全局配置
    /// </summary>
    public class BugsplatConfiguratorAttribute : Attribute
    {
        /// <summary>
        /// 程序全局配置
        /// </summary>
        /// <param name="database">Bugsplat中应用的Database</param>
        /// <param name="name">Bugsplat项目名称</param>
        /// <param name="logFolder">Bugsplat日志存储位置</param>
        /// <param name="exitOnError">Bugsplat（true：崩溃时程序退出；false：崩溃不作处理）</param>
        /// <param name="dumpWithFullMemory">Bugsplat（true：备份所有内存；false：只备份小内存）</param>
        public BugsplatConfiguratorAttribute(string database, string name, string logFolder = "", bool exitOnError = true, bool dumpWithFullMemory = false)
        {
            Component.Components.AppConfig.Bugsplat_DataBase = database;
            Component.Components.AppConfig.Bugsplat_Name = name;
            // A null or empty logFolder falls back to a logs folder under the application base
            // directory, so a base directory of C:\App\ gives C:\App\logs.
            Component.Components.AppConfig.Bugsplat_loggerFolder = string.IsNullOrEmpty(logFolder) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs") : logFolder;
            Component.Components.AppConfig.Bugsplat_ExitOnError = exitOnError;
            Component.Components.AppConfig.Bugsplat_DumpWithFullMemory = dumpWithFullMemory;
        }

      
    }

    /// <summary>
    /// 程序全局配置
    /// </summary>
    public class AppConfiguratorAttribute : Attribute
    {
        /// <summary>
        /// 程序全局配置
        /// </summary>
        /// <param name="name">程序名称</param>
        /// <param name="site">网站</param>
        /// <param name="brand">品牌（为空时，取目标程序集中的元数据FileDescription）</param>
        public AppConfiguratorAttribute(string name, string site, string brand = "")
        {
            Component.Components.AppConfig.Name = name;
            Component.Components.AppConfig.Site = site;
            // An omitted brand is stored as an empty string, not null.
            Component.Components.AppConfig.Brand = brand;
        }
    }
}
