/*
 * Compares two objects of type T by the value of one property, taken through a PropertyDescriptor,
 * in ascending or descending order. The constructor finds the default comparer for that property's
 * type, and Compare applies it to the two values read from x and y. SetPropertyAndDirection
 * changes the direction and the descriptor afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace USBSpect
{
    public class PropertyComparer<T> : IComparer<T>
    {
        private readonly IComparer comparer;
        private PropertyDescriptor propertyDescriptor;
        private int reverse;

        public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
        {
            propertyDescriptor = property;
            Type comparerForPropertyType = typeof(Comparer<>).MakeGenericType(property.PropertyType);
            // This reads the static Default property of Comparer<PropertyType> through reflection.
            // For example, a double property gets Comparer<double>.Default.
            comparer = (IComparer)comparerForPropertyType.InvokeMember("Default", System.Reflection.BindingFlags.GetProperty | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public, null, null, null);
            SetListSortDirection(direction);
        }

        #region IComparer<T>

        public int Compare(T x, T y)
        {
            // The comparison result is multiplied by reverse, which is 1 or -1, so a descending
            // sort just flips its sign.
            return (reverse * comparer.Compare(propertyDescriptor.GetValue(x), propertyDescriptor.GetValue(y)));
        }
        #endregion

        private void SetPropertyDescriptor(PropertyDescriptor descriptor)
        {
            propertyDescriptor = descriptor;
        }

        private void SetListSortDirection(ListSortDirection direction)
        {
            reverse = direction == ListSortDirection.Ascending ? 1 : -1;
        }

        /// <summary>
        /// Only the direction and the descriptor change here; the comparer stays the one chosen for
        /// the constructor's property type.
        /// </summary>
        public void SetPropertyAndDirection(PropertyDescriptor descriptor, ListSortDirection direction)
        {
            SetPropertyDescriptor(descriptor);
            SetListSortDirection(direction);
        }
    }
}
