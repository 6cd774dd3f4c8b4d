/*
 * Extension methods for searching a WPF element's visual or logical tree by type and, optionally,
 * by Name. The parent searches walk upward one parent at a time and return the first ancestor of
 * the requested type. The tree searches walk downward breadth-first with a queue, so results come
 * out level by level, starting with the object passed in. Any start object that is not a
 * DependencyObject yields null or an empty list.
 */
namespace ScreenshotOCR.Heplers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static class ElementExtensions
    {
        /// <summary>
        /// The loop moves to the parent before it tests the type, so the element itself is never
        /// returned, only an ancestor; when the root is passed, GetParent gives null and the method
        /// returns null.
        /// </summary>
        public static T FindVisualParent<T>(this object obj) where T: FrameworkElement
        {
            DependencyObject parent = obj as DependencyObject;
            while (parent != null)
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent is T)
                {
                    return (parent as T);
                }
            }
            return default(T);
        }

        /// <summary>
        /// The start object is enqueued first, so it is included in the result when it is itself a
        /// T; for a Grid holding a Button, FindVisualTree&lt;Button&gt; lists the Button found at
        /// depth one.
        /// </summary>
        public static List<T> FindVisualTree<T>(this object obj) where T: FrameworkElement
        {
            List<T> list = new List<T>();
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object current = queue.Dequeue();
                if (current is DependencyObject)
                {
                    if (current is T)
                    {
                        list.Add(current as T);
                    }
                    // GetChildrenCount is called again on every pass of the loop; children are
                    // enqueued in index order, which keeps siblings in their visual order in the
                    // result.
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(current as DependencyObject, i));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the first T whose Name equals name with the case-sensitive string comparison,
        /// and because the search is breadth-first the shallowest match wins; the loop breaks at
        /// once, so deeper elements are never visited.
        /// </summary>
        public static T FindVisualTree<T>(this object obj, string name) where T: FrameworkElement
        {
            T found = default(T);
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object current = queue.Dequeue();
                if (current is DependencyObject)
                {
                    if ((current is T) && (((current as T).Name == name)))
                    {
                        found = current as T;
                        break;
                    }
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(current as DependencyObject, i));
                    }
                }
            }
            // Still null here when no element matched or the start object was not a
            // DependencyObject.
            return found;
        }

        /// <summary>
        /// Same upward walk as FindVisualParent but through logical parents, which can differ from
        /// visual parents in templated controls; the start element is again skipped.
        /// </summary>
        public static T FindLogicalParent<T>(this object obj) where T: FrameworkElement
        {
            DependencyObject parent = obj as DependencyObject;
            while (parent != null)
            {
                parent = LogicalTreeHelper.GetParent(parent);
                if (parent is T)
                {
                    return (parent as T);
                }
            }
            return default(T);
        }

        public static List<T> FindLogicalTree<T>(this object obj) where T: FrameworkElement
        {
            List<T> list = new List<T>();
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object current = queue.Dequeue();
                if (current is DependencyObject)
                {
                    if (current is T)
                    {
                        list.Add(current as T);
                    }
                    // Logical children can include plain objects such as strings; they are
                    // enqueued, then skipped by the DependencyObject check when dequeued.
                    foreach (object child in LogicalTreeHelper.GetChildren(current as DependencyObject))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Same first-match-by-Name search as the visual overload, but over logical children, so
        /// elements created only inside a control template are not reached.
        /// </summary>
        public static T FindLogicalTree<T>(this object obj, string name) where T: FrameworkElement
        {
            T found = default(T);
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object current = queue.Dequeue();
                if (current is DependencyObject)
                {
                    if ((current is T) && (((current as T).Name == name)))
                    {
                        found = current as T;
                        break;
                    }
                    foreach (object child in LogicalTreeHelper.GetChildren(current as DependencyObject))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            return found;
        }
    }
}
