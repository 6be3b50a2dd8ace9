using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace LORDEVEL.SDK.PropertyGrid
{
    /// <summary>
    /// PropertyGrid功能主页面
    /// </summary>
    public abstract class BaseProperties
    {
        /// <summary>
        /// 获取变量名，本地化资源文件本地化变量名（只用于获取非static非const非readonly变量的name
        /// public string n{get;private set;}这样无法获取需要改为字符串拼接处理为public string m_n{get;private set;}
        /// 或者直接使用var.GetVariableName<VariableType>(() => VariableName) 如HyperLink hyperLink=new HyperLink("Contact John", "http://www.example.com") hyperLink.GetVariableName<HyperLink>(() => DisplayProperty) 获取"DisplayProperty"
        /// </summary>
        /// <param name="expression">扩展特性method</param>
        /// <returns></returns>
        public static string GetVariableName<T>(Expression<Func<T>> expression)
        {
            // Body must be a member access such as () => DisplayProperty, which yields
            // "DisplayProperty". For () => a.B only the last member "B" is returned. Any other
            // body makes the cast throw InvalidCastException.
            return ((MemberExpression)expression.Body).Member.Name;
        }

        /// <summary>
        /// 获取变量名，本地化资源文件本地化变量名(被KSJ.SDK.PropertyGrid.GetVariableName(()=>_XXX.Name))
        /// </summary>
        /// <param name="propertySelector">变量的get_XXX set_XXX的name需要在前面加上m_XXX private变量名变成m_XXX_Name </param>
        /// <returns></returns>
        public static string GetVariableName<S, P>(Expression<Func<S, P>> propertySelector)
        {
            // With a value-type property and P = object, the body is a conversion node rather than
            // a member access, so it also ends in the exception below.
            MemberExpression memberExpression = propertySelector.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new MissingMemberException("something went wrong");
            }
            return memberExpression.Member.Name;
        }

        /// <summary>
        /// Gets attribute of propertyGrid variable 
        /// 使用例，如果要获取BasePropertyClass中x属性
        ///     class BasePropertyClass : BaseProperties
        ///         public TestProperMethod XXXMethod{get;}=new TestProperMethod();
        /// 那么改变class TestProperMethod属性为
        ///     public class TestProperMethod:BaseProperties
        ///         public string YYYMethod{get;}=string.Empty
        /// 则此时定义全局TYPE YYY为PropertyDescriptorVariableName改为
        ///        PropertyDescriptorVariableName=GetVariableName<BasePropertyClass>(()=>XXXMethod.YYYMethod)
        /// retrievePropertyAttribute = GetVariableAttribute<PropertyOrderAttribute>(typeof (BasePropertyClass), () => XXXMethod.YYYMethod);
        /// propertyOrderAttribute = retrievePropertyAttribute as PropertyOrderAttribute;
        /// this.OtherProperties.PropertyDescriptorVariableName本属性指向 ‘YYYMethod’
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="classType">从此出发获取属性</param>
        /// <param name="propertyName">自身属性名</param>
        /// <returns></returns>
        public static T GetVariableAttribute<T>(Type classType, string propertyName) where T : Attribute
        {
            // The descriptor is looked up on the type, not on an instance; an unknown name gives
            // null here.
            var propertyExtension = TypeDescriptor.GetProperties(classType)[propertyName];

            // Presence is checked first because the collection indexer returns the type's default
            // attribute when none is declared. The check wants exactly T, so a subclass of T
            // declared on the property counts as absent.
            if (AttributeExist(propertyExtension, typeof(T)))
            {
                return (T)propertyExtension.Attributes[typeof(T)];
            }
            throw new InvalidOperationException(
                $"[{propertyName}] property must has {typeof(T).ToString()} attribute set by declaration which is in class {classType.ToString()}");
        }

        /// <summary>
        /// 设定属性 是否可编辑属性
        /// 用于扩展
        /// PropertyDescriptor.IsReadOnly = true会导致窗体中属性不显示在页面中，如果对某属性设置ReadOnly.
        /// </summary>
        public static void SetPropertyReadOnly(Type classType, string propertyName, bool value)
        {
            // Changes the attribute held by the type's descriptors, so it applies to the property
            // for the whole class, not to one object.
            var propertyExtension = TypeDescriptor.GetProperties(classType)[propertyName];
            if (AttributeExist(propertyExtension, typeof(ReadOnlyAttribute)))
            {
                var attribute =
                    (ReadOnlyAttribute)propertyExtension.Attributes[typeof(ReadOnlyAttribute)];
                // Writes the private field of ReadOnlyAttribute by reflection: isReadOnly in .NET
                // Framework, <IsReadOnly>k__BackingField under Mono. Requiring a declared
                // [ReadOnly] keeps the change off the default instance the indexer would otherwise
                // return.
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                (attribute.GetType().GetField("isReadOnly", flags) ??
                    attribute.GetType().GetField("<IsReadOnly>k__BackingField", flags))
                    .SetValue(attribute, value);
            }
            else
            {
                throw new InvalidOperationException("[" + propertyName + "] property must has ReadOnly attribute set by declaration which is in class " + classType.ToString());
            }
        }

        /// <summary>
        /// 设定属性 是否可见属性
        /// 用于扩展
        /// </summary>
        public static void SetPropertyVisible(Type classType, string propertyName, bool value)
        {
            var propertyExtension = TypeDescriptor.GetProperties(classType)[propertyName];
            // Same scheme as SetPropertyReadOnly, using the private field browsable (Mono:
            // <Browsable>k__BackingField). The property must declare [Browsable] so the default
            // instance is never touched.
            if (AttributeExist(propertyExtension, typeof(BrowsableAttribute)))
            {
                var attribute =
                    (BrowsableAttribute)propertyExtension.Attributes[typeof(BrowsableAttribute)];
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                (attribute.GetType().GetField("browsable", flags) ??
                    attribute.GetType().GetField("<Browsable>k__BackingField", flags))
                    .SetValue(attribute, value);
            }
            else
            {
                throw new InvalidOperationException("[" + propertyName + "] property must has Browsable attribute set by declaration which is in class " + classType.ToString());
            }
        }

        /// <summary>
        /// 判断behavior类型
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool AttributeExist(PropertyDescriptor descriptor, Type type)
        {
            // Matches the exact attribute type only; derived attribute types return false. A null
            // descriptor throws here.
            foreach (System.Attribute attribute in descriptor.Attributes)
            {
                if (type == attribute.GetType())
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 子属性类，在PropertyGrid中不显示自身的值文本
    /// </summary>
    public class BasePropertyChild : BasePropertyClass
    {
        /// <summary>
        /// An empty string leaves the value cell of an expanded child row blank instead of showing
        /// the type name.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 带名称的属性类，使用PropertySorter进行排序
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PropertySorter))]
    public abstract class BasePropertyClass : BaseProperties
    {
        /// <summary>
        /// Null and empty names are both rejected. The PropertySorter converter on this class makes
        /// nested instances expandable and orders their properties.
        /// </summary>
        public BasePropertyClass(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("BasePropertyClass name is null");
            }
            Name = name;
        }

        /// <summary>
        /// Leaves Name null for subclasses that set it later.
        /// </summary>
        protected BasePropertyClass()
        {
        }

        /// <summary>
        /// Name and DisplayName are hidden from the grid; DisplayName always mirrors Name.
        /// </summary>
        [Browsable(false)]
        public string Name { get; set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Name; }
        }
    }
}
