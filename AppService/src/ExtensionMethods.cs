/*
 * Two small helpers: one runs an action over a sequence, and the other pulls the field or property
 * out of a lambda such as x => x.Name.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace AppService
{
    /// <summary>
    /// 扩展方法集
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// 集合中元素运行指定动作
        /// </summary>
        /// <typeparam name="T">元素类型</typeparam>
        /// <param name="enumerable">集合</param>
        /// <param name="action">动作</param>
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            // Items are visited in enumeration order, and an empty sequence runs nothing.
            foreach (T item in enumerable)
            {
                action(item);
            }
        }

        /// <summary>
        /// 解析出Lambda表达式中的字段或者属性
        /// </summary>
        /// <param name="expression">Lambda表达式</param>
        /// <returns>字段或属性</returns>
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var lambda = (LambdaExpression)expression;

            MemberExpression memberExpression;
            // A lambda whose member is converted, e.g. Expression<Func<T, object>> over an int
            // property, has a Convert node wrapping the member access, which is unwrapped here.
            if (lambda.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)(lambda.Body);
                memberExpression = (MemberExpression)(unaryExpression.Operand);
            }
            else
            {
                // Anything else must be a direct member access; a method call body throws
                // InvalidCastException, as does a non-lambda expression at the cast above.
                memberExpression = (MemberExpression)(lambda.Body);
            }

            return memberExpression.Member;
        }
    }
}
