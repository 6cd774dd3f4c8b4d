// Stand-in for TS.MvvmLight.Views.NavigationService: page navigation on a WPF Frame by token.
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TS.MvvmLight.Views
{
    /// <summary>
    /// Maps tokens to page URIs and navigates Frame to them.
    /// </summary>
    public class NavigationService<TToken>
    {
        private readonly Dictionary<TToken, Uri> _pages = new Dictionary<TToken, Uri>();

        /// <summary>
        /// The frame pages are shown in; set before NavigateTo.
        /// </summary>
        public Frame Frame { get; set; }

        public void Configure(TToken token, Uri pageUri)
        {
            _pages[token] = pageUri;
        }

        public void NavigateTo(TToken token)
        {
            Frame.Navigate(_pages[token]);
        }
    }
}
