/*
 * Holds the language selected before and after a language switch, both fixed when the event args
 * are built.
 */
using System;

namespace AppService.Component
{
    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageItemInfo NewValue { get; }

        public LanguageItemInfo OldValue { get; }

        public LanguageChangedEventArgs(LanguageItemInfo newValue, LanguageItemInfo oldValue)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }
    }
}
