/*
 * Describes one selectable language: its name, its display text, its culture and the resource
 * dictionary of its strings.
 */
using System.Globalization;
using System.Windows;

namespace AppService.Component
{
    public class LanguageItemInfo
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public CultureInfo Culture { get; set; }

        public ResourceDictionary Resource { get; set; }
    }
}
