/*
 * Observable list contract with collection and property change notification plus adding and
 * removing items in bulk.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace AppService.Core
{
    public interface IObservableCollection<T> : IList<T>,
        INotifyCollectionChanged, INotifyPropertyChangedEx
    {
        void AddRange(IEnumerable<T> items);

        void RemoveRange(IEnumerable<T> items);
    }
}
