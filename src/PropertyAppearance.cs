/*
 * Attributes that supply the category, description and display-name text a PropertyGrid shows for
 * a property. LocalizationCategory stores a sort order, and when the grid asks for the category
 * text through GetLocalizedString it returns the name behind a run of tab characters whose length
 * depends on that order. LocalizationDescription and LocalizationDisplayName return the text given
 * to their constructors unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;


namespace LORDEVEL.SDK.PropertyGrid
{
    #region - Category Define -

    /// <summary>
    /// 属性页面分类 本地化
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LocalizationCategory : CategoryAttribute
    {
        /// <summary>
        /// Sort order from the constructor; only GetLocalizedString reads it, and it cannot change
        /// after construction.
        /// </summary>
        int mSortOrder { get; }
        #region - Constructor -

        /// <summary>
        /// 用于将资源中Category进行本地化
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sortOrder">最大支持20个Category</param>
        public LocalizationCategory(string name, int sortOrder = 0) : base(name)
        {
            mSortOrder = sortOrder;
        }
        #endregion

        #region - Override Function -

        /** 
         * PropertyGrid 以及PropertySorter 模块扩展patch
         * PropertyGrid 模块自身不支持对Category进行排序 ,只对Property 进行Order设置     
         * 数据采用StringComparer.CurrentCulture 的索引规则,即首字母混排按照英文字母的排序来定
         * 其他字母按照unicode编码来进行排序ASCI->Chinese->Japanese
         * 数字比英文字母排序更靠前，且只排序出现过的字母，如A 到Z 其他没出现的字母不排序。
         * 首字符为符号优于数字和英文字母优于阿拉伯 ，本地化的patch只能选择一种语言进行合并patch，即按中文或英文。
         * 
         * 当中英文都存在时，首字母为中文Category将优于英文Category，应逆转该规则，通过给Category添加相应前缀，按特定的顺序进行匹配.
         * 本例中在Category前插入特定数量的TAB键，支持的最大Tab个数为20个.
         * 
         * 采用拼接字符串法进行Category 逆向排序
         */
        /// <summary>
        ///*  本函数解决问题当英文在中文前的情况，每个Category加前缀 Tab符号，Category排列只按照英文字母顺序进行排列*/
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override string GetLocalizedString(string value)
        {
            // The tab prefix is only added through this override, so an out-of-range sortOrder
            // throws when the category text is first read, not when the attribute is constructed.
            return SortableCategoryName(value, mSortOrder);
        }
        #endregion

        #region - static member -

        private static string SortableCategoryName(string name, int sortOrder)
        {
            // Both ends of the range are accepted: 0 and Max_Category are valid, while -1 or 21
            // throw.
            if (sortOrder < 0 || sortOrder > Max_Category)
            {
                throw new ArgumentOutOfRangeException("LocalizationCategory sortOrder must be in between 0 and 20 !");
            }
            //tab sorting
            var sort = "";
            // The prefix length is Max_Category minus sortOrder. With sortOrder 0 it is 20 tabs,
            // with 3 it is 17, and with 20 it is none, so a smaller order always gives a longer
            // prefix.
            for (int i = 0; i < Max_Category - sortOrder; i++)
            {
                sort += "\t";
            }
            return sort + name;
        }
        #endregion

        #region - Member -
        /// <summary>
        /// Upper bound for sortOrder, which is also the longest tab prefix that can be produced.
        /// </summary>
        private static int Max_Category = 20;

        #endregion
    }
    #endregion

    #region - Description Define -

    /// <summary>
    /// 属性页面描述 本地化
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LocalizationDescription : DescriptionAttribute
    {
        #region - Constructor -

        /// <summary>
        /// 用于将资源的Description进行本地化
        /// </summary>
        /// <param name="name"></param>
        public LocalizationDescription(string name)
            : base(name) 
        { 

        }
        #endregion

        #region - Override Function -

        /// <summary>
        /// Returns the text passed to the constructor as is; no resource lookup happens in this
        /// override.
        /// </summary>
        public override string Description
        {
            get
            {
              return base.Description;
            }
        }
        #endregion
    }
    #endregion

    #region - Property Name Define -

    /// <summary>
    /// 属性页面名称 本地化
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class LocalizationDisplayName : DisplayNameAttribute
    {
        #region - Constructor -

        /// <summary>
        /// 用于将资源的DisplayName 进行本地化
        /// </summary>
        /// <param name="name"></param>
        public LocalizationDisplayName(string name)
            : base(name) 
        { 

        }
        #endregion

        #region - Override Function -

        /// <summary>
        /// Returns the text passed to the constructor as is; no resource lookup happens in this
        /// override.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
             }
        }
        #endregion
    }
    #endregion
}
