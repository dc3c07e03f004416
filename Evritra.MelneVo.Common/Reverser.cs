/*
 * Compares two objects by a named public instance property read through reflection, so List.Sort
 * can order items by a property chosen at run time. Each constructor records the type to read from
 * plus the property name, direction and compare type in info. Compare swaps the two values for any
 * direction other than ASC, then compares them, as DateTime when asked, with
 * CaseInsensitiveComparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Evritra.MelneVo.Common
{
    /// <summary>
    /// 列表排序助手
    /// </summary>
    /// <typeparam name="T">列表T</typeparam>
    public class Reverser<T> : System.Collections.Generic.IComparer<T>
    {
        private Type type;
        private ReverserInfo info;
        public Reverser(Type type, string name, ReverserInfo.Direction direction, ReverserInfo.CompareType compareType)
        {
            this.type = type;
            info.name = name;
            if (direction != ReverserInfo.Direction.ASC)
            {
                info.direction = direction;
            }
            info.compareType = compareType;
        }

        public Reverser(string className, string name, ReverserInfo.Direction direction, ReverserInfo.CompareType compareType)
        {
            try
            {
                // throwOnError is true, so an unknown class name throws; the exception goes to
                // ExceptionHandler and type stays unset.
                type = Type.GetType(className, true);
                info.name = name;
                info.direction = direction;
                info.compareType = compareType;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException("Reverser", ex, "UI Policy");
            }
        }

        public Reverser(T t, string name, ReverserInfo.Direction direction, ReverserInfo.CompareType compareType)
        {
            // The type comes from the sample object's runtime type, so t must not be null.
            type = t.GetType();
            info.name = name;
            info.direction = direction;
            info.compareType = compareType;
        }
        #region IComparer<T> 成员

        int System.Collections.Generic.IComparer<T>.Compare(T t1, T t2)
        {
            //获得指定排序的属性值
            object attr1 = type.InvokeMember(info.name, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, t1, null);
            object attr2 = type.InvokeMember(info.name, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, null, t2, null);
            //根据升/降序别相应交换
            if (info.direction != ReverserInfo.Direction.ASC)
            {
                // Swapping the operands flips the sign of every result, giving descending order.
                Swap(ref attr1, ref attr2);
            }
            //根据属性的类型做指定的比较
            if (info.compareType == ReverserInfo.CompareType.DATETIME)//时间
            {
                // Convert.ToDateTime turns null into DateTime.MinValue, so entries without a time
                // sort first in ascending order.
                return new System.Collections.CaseInsensitiveComparer().Compare(Convert.ToDateTime(attr1), Convert.ToDateTime(attr2));
            }
            else
            {
                // Strings compare ignoring case, other values through IComparable, and null sorts
                // before any non-null value.
                return new System.Collections.CaseInsensitiveComparer().Compare(attr1, attr2);
            }
        }
        #endregion

        private void Swap(ref object x, ref object y)
        {
            object temp = x;
            x = y;
            y = temp;
        }
    }
}
