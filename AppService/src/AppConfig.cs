using System;

namespace AppService
{
  /// <summary>
  /// Application-wide settings. The configurator attributes fill these during TSApplication
  /// construction, and a non-null InitCustomConfig result overwrites them in OnStartup. The two
  /// Bugsplat flags are set only by the attribute, because OnStartup does not copy them.
  /// </summary>
  [Serializable]
    public class AppConfig
    {
        /// <summary>
        /// 程序名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 品牌（为空时，取目标程序集中的元数据FileDescription）
        /// </summary>
        public string Brand { get; set; }

        /// <summary>
        /// Bugsplat项目名称
        /// </summary>
        public string Bugsplat_Name { get; set; }

        /// <summary>
        /// 程序版本号
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// 网站
        /// </summary>
        public string Site { get; set; }

        /// <summary>
        /// 构建时间
        /// </summary>
        public string BuildTime { get; set; }

        /// <summary>
        /// Bugsplat中应用的Database
        /// </summary>
        public string Bugsplat_DataBase { get; set; }

        /// <summary>
        /// Bugsplat日志存储位置
        /// </summary>
        public string Bugsplat_loggerFolder { get; set; }

        /// <summary>
        /// Bugsplat（true：备份所有内存；false：只备份小内存）
        /// </summary>
        public bool Bugsplat_DumpWithFullMemory { get; set; }

        /// <summary>
        /// Bugsplat（true：崩溃时程序退出；false：崩溃不作处理）
        /// </summary>
        public bool Bugsplat_ExitOnError { get; set; }

        /// <summary>
        /// GA标识
        /// </summary>
        public string GA_Id { get; set; }

        /// <summary>
        /// 设置和记录LanguageService的键值
        /// </summary>
        /// <example>Software/MyCompany/MyApp</example>
        public string Language_Register { get; set; }
    }
}
