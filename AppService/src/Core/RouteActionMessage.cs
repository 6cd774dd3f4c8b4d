/*
 * Resolves the ActionMessage's MethodName by searching the associated element, its DataContext,
 * and then its ancestors, and invokes the first match with the bound parameters. At each element,
 * FindMethod checks the element's own type before its DataContext's type.
 */
using System.Reflection;
using System.Windows;


namespace AppService.Core
{
    /// <summary>
    /// 兼容在UserControl上使用Interaction.Trigger
    /// </summary>
    public class RouteActionMessage : ActionMessage
    {
        MethodInfo FindMethod(DependencyObject usercontrol, out object belong)
        {
            MethodInfo m;
            object instance = null;
            // GetMethod by name alone considers only public members, and a name with several
            // public overloads makes it throw AmbiguousMatchException.
            m = usercontrol.GetType().GetMethod(MethodName);
            if (m == null)
            {
                DependencyObject parent = null;
                FrameworkElement fe;
                if ((fe = usercontrol as FrameworkElement) != null)
                {
                    instance = fe.DataContext;
                    // Parent is preferred, and TemplatedParent is used only for elements that have
                    // no logical parent.
                    parent = fe.Parent ?? fe.TemplatedParent;
                }
                else if (usercontrol is FrameworkContentElement)
                {
                    instance = (usercontrol as FrameworkContentElement)?.DataContext;
                    parent = (usercontrol as FrameworkContentElement)?.Parent ??
                                (usercontrol as FrameworkContentElement)?.TemplatedParent;
                }
                // Without a DataContext the search moves straight to the parent, and it ends with
                // null when there is none.
                if (instance == null)
                {
                    if (parent != null)
                    {
                        return FindMethod(parent, out belong);
                    }
                    else
                    {
                        belong = null;
                        return null;
                    }
                }
                m = instance.GetType().GetMethod(MethodName);
                if (m == null)
                {
                    if (parent != null)
                    {
                        return FindMethod(parent, out belong);
                    }
                    else
                    {
                        belong = null;
                        return null;
                    }
                }
                else
                {
                    // belong tells Invoke which object to call the method on: the DataContext
                    // here, or the element itself below.
                    belong = instance;
                }
            }
            else
            {
                belong = usercontrol;
            }
            return m;
        }

        protected override void Invoke(object eventArgs)
        {
            object instance = null;
            MethodInfo m = FindMethod(AssociatedObject, out instance);
            if (m != null)
            {
                var ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    m.Invoke(instance, null);
                }
                else
                {
                    object[] objs = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        // Parameters are matched by position: the i-th method parameter takes the
                        // i-th entry of Parameters, converted by CoerceValue to that parameter's
                        // type.
                        objs[i] = CoerceValue(ps[i].ParameterType, base.Parameters[i].Value);
                    }
                    m.Invoke(instance, objs);
                }
            }
        }
    }
}
