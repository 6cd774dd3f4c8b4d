using AppService;

// Read by TSApplication's constructor from the entry assembly: the program's name and site, the
// crash-report database, the analytics id and the installer's registry key that records the
// chosen language ("Inno Setup: Language").
[assembly: AppConfigurator("ZendeLioImageTranslator", "ZendeLio", "ZendeLio")]
[assembly: BugsplatConfigurator("ZendeLioImageTranslator", "ScreenshotOCR")]
[assembly: GAConfigurator("UA-00000000-1")]
[assembly: LanguageConfigurator(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ZendeLioImageTranslator_is1")]
