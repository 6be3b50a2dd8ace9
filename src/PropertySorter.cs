/*
 * TypeConverter that makes an object expandable in a PropertyGrid and orders its sub-properties.
 * GetProperties takes the object's descriptors, GetSortArray turns them into a list of names, and
 * PropertyDescriptorCollection.Sort returns the descriptors in that order. Names are ordered by
 * PropertyOrderAttribute.Order, with 0 for properties that have no such attribute, and then by
 * name. PropertyOrderPair carries each name and order and supplies the comparison.
 */
using System;
using System.Collections;
using System.ComponentModel;

using System.Reflection;
using System.Windows.Forms;

namespace LORDEVEL.SDK.PropertyGrid
{
    /// <summary>
    /// 继承ExpandableObjectConverter类, 用于实现PropertyGird 排序函数
    /// <para>类型名 - 属性名 </para>
    /// <para>
    /// 步骤1. 将属性类加上TypeConverterAttribute
    /// [System.ComponentModel.TypeConverterAttribute(typeof(PropertySorter))]
    /// public class BasePropertyClass : BaseProperties
    /// {...ENDCLASS}
    /// 步骤2. 为Get_ Set_ 加入PropertyOrderAttribute进行排序.
    /// <para>[PropertyOrder(0)] </para>
    /// <para>[LocalizationDisplayName("Name")] </para>
    /// <para>[LocalizationCategory("Category1", 0)]  </para>
    /// <para>[LocalizationDescription("Description")] </para>
    /// <para>[ReadOnly(true)] </para>    
    /// <para>public string Name{get;private set;} = "Flow Base Value"; </para>
    /// </para>
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter 
    {
        #region 实现ExpandableObjectConverter的方法

        /// <summary>
        /// 是否需要进行排序
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call GetProperties and offer to expand the value.
            return true;
        }

        /// <summary>
        /// 对每个属性进行排序
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The grid's attribute filter is passed on, so properties it excludes never reach the
            // sort.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            string[] order = GetSortArray(pdc);
            // Sort with a name array puts the named descriptors in exactly that order.
            return pdc.Sort(order);
        }

        #endregion

        /// <summary>
        /// 获取排序属性
        /// </summary>
        /// <param name="pdc"></param>
        /// <returns></returns>
        public string[] GetSortArray(PropertyDescriptorCollection pdc)
        {
            // One pair per descriptor; ArrayList.Sort then uses PropertyOrderPair.CompareTo.
            ArrayList order = new ArrayList();

            foreach (PropertyDescriptor prop in pdc)
            {
                Attribute attr = prop.Attributes[typeof(PropertyOrderAttribute)];
                if (attr != null)
                {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attr;
                    order.Add(new PropertyOrderPair(prop.Name, poa.Order));
                }
                else
                {
                    // A missing attribute counts as order 0, so an Order of -1 sorts above
                    // unmarked properties and an Order of 1 sorts below them.
                    order.Add(new PropertyOrderPair(prop.Name, 0));
                }
            }

            order.Sort();

            ArrayList names = new ArrayList();
            foreach (PropertyOrderPair pop in order)
            {
                names.Add(pop.Name);
            }
            // Names only; the orders are no longer needed once the list is sorted.
            return (string[])names.ToArray(typeof(string));
        }

    }

    /// <summary>
    /// 该类需要挂在属性变量前，用于配合propertySorter进行排序。
    /// <para>参数越小，排序越靠上。未设置此属性的属性按0处理，顺序相同时按照名称进行排序</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        /// <summary>
        /// Sort key; smaller values are placed higher in the grid, and negative values are allowed.
        /// </summary>
        private int mOrder;
        public PropertyOrderAttribute(int order)
        {
            mOrder = order;
        }

        public int Order
        {
            get { return mOrder; }
        }
    }

    /// <summary>
    /// 类型键值对，包含<Order  Name>
    /// </summary>
    public class PropertyOrderPair : IComparable
    {
        private int mOrder;
        private string mName;

        public string Name
        {
            get { return mName; }
        }

        public PropertyOrderPair(string name, int order)
        {
            mOrder = order;
            mName = name;
        }

        /// <summary>
        /// Ascending by order, with ties broken by a culture-sensitive name comparison. For
        /// example, (Width, 1), (Beta, 0) and (Alpha, 0) sort as Alpha, Beta, Width. The argument
        /// is cast directly, so anything other than a PropertyOrderPair throws.
        /// </summary>
        public int CompareTo(object obj)
        {
            int i = ((PropertyOrderPair)obj).mOrder;

            if (i == mOrder)
            {
                string name = ((PropertyOrderPair)obj).mName;
                return string.Compare(mName, name);
            }
            else if (i > mOrder)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
