namespace ScreenshotOCR.Heplers
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public static class ElementExtensions
    {
        /// <summary>
        /// The search starts at obj's parent, so obj itself never matches. Returns null when no
        /// visual ancestor is a T, or when obj is not a DependencyObject.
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
        /// Breadth-first search that includes obj itself, so results are in level order, shallowest
        /// first. A non-DependencyObject input yields an empty list.
        /// </summary>
        public static List<T> FindVisualTree<T>(this object obj) where T: FrameworkElement
        {
            List<T> list = new List<T>();
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object obj2 = queue.Dequeue();
                // Visual children are always DependencyObjects, so this check only filters the
                // root.
                if (obj2 is DependencyObject)
                {
                    if (obj2 is T)
                    {
                        list.Add(obj2 as T);
                    }
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj2 as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(obj2 as DependencyObject, i));
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Breadth-first, so the shallowest element whose Name equals name exactly (case-sensitive)
        /// wins. Returns null when none matches.
        /// </summary>
        public static T FindVisualTree<T>(this object obj, string name) where T: FrameworkElement
        {
            T local = default(T);
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object obj2 = queue.Dequeue();
                if (obj2 is DependencyObject)
                {
                    if ((obj2 is T) && (((obj2 as T).Name == name)))
                    {
                        local = obj2 as T;
                        // Searching stops at the first match, and the queued remainder is dropped.
                        break;
                    }
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj2 as DependencyObject); i++)
                    {
                        queue.Enqueue(VisualTreeHelper.GetChild(obj2 as DependencyObject, i));
                    }
                }
            }
            return local;
        }

        /// <summary>
        /// Same as FindVisualParent, but follows logical parents. These can differ from visual
        /// ones, for example inside control templates.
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

        /// <summary>
        /// Logical children can be plain content such as strings. The DependencyObject check below
        /// skips them and does not cast them.
        /// </summary>
        public static List<T> FindLogicalTree<T>(this object obj) where T: FrameworkElement
        {
            List<T> list = new List<T>();
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object obj2 = queue.Dequeue();
                // Non-DependencyObject children are neither matched nor expanded.
                if (obj2 is DependencyObject)
                {
                    if (obj2 is T)
                    {
                        list.Add(obj2 as T);
                    }
                    foreach (object obj3 in LogicalTreeHelper.GetChildren(obj2 as DependencyObject))
                    {
                        queue.Enqueue(obj3);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Logical-tree counterpart of the named visual search, with the same shallowest-first
        /// rule.
        /// </summary>
        public static T FindLogicalTree<T>(this object obj, string name) where T: FrameworkElement
        {
            T local = default(T);
            Queue<object> queue = new Queue<object>();
            queue.Enqueue(obj);
            while (queue.Count > 0)
            {
                object obj2 = queue.Dequeue();
                if (obj2 is DependencyObject)
                {
                    if ((obj2 is T) && (((obj2 as T).Name == name)))
                    {
                        local = obj2 as T;
                        break;
                    }
                    foreach (object obj3 in LogicalTreeHelper.GetChildren(obj2 as DependencyObject))
                    {
                        queue.Enqueue(obj3);
                    }
                }
            }
            return local;
        }
    }
}
