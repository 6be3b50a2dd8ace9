/*
 * UITypeEditors that let a PropertyGrid fill a value from a dialog or show a related window.
 * FileNameBrowse opens a file dialog whose filter comes from a FilterPropertyAttribute on the
 * edited property, and FolderNameBrowse opens a folder dialog. Both return the chosen path,
 * wrapped in double quotes when built with a non-zero type, or the old value on cancel.
 * ImageViewer keeps one modeless ImageViewForm per editor instance, owned by the grid's parent
 * form, and reuses it while it is still open. The FilterPropertyAttribute subclasses give fixed
 * filter strings for common file types.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace LORDEVEL.SDK.PropertyGrid
{
    #region - FileNameBrowse -

    /// <summary>
    /// 该类用于实现 BaseProperties (LORDEVEL.SDK.PropertyGrid Nuget Management -> PropertyGrid.dll Prefix)
    /// 下共用对象List属性类型 用于实现设置文件路径语法
    /// <para> 使用示例 </para>
    /// <para>
    /// [Editor(typeof(FileNameBrowse), typeof(UITypeEditor))] 
    /// <para>必须要声明Filter，即筛选器内容</para>
    /// [FilterName]
    /// </para>
    /// <para>
    /// [Editor(typeof(FileNameBrowse), typeof(UITypeEditor))]
    /// [FilterPropertyAttribute("Txt files (*.txt)|*.txt|All files (*.*)|*.*")]
    /// public string FileDirectory = string.Empty;
    /// </para>
    /// <para> DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para> Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </summary>
    public sealed class FileNameBrowse : UITypeEditor
    {
        #region -- Define --

        #region - GetEditStyle - 

        //覆盖 UITypeEditor 里的方法，以告知框架，要加上浏览按钮（打开浏览对话框） 
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show a button on the property row; pressing it calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
        #endregion
        #endregion

        #region - override EditValue -

        /// <summary>
        /// 将UI绑定在文件浏览对话框上的方法 范例如下
        /// <para>EditValue中用于处理 参数变量对应的Filter 文件类型 最后返回value值 对应变量可为String(引号表示命令行空格)和ComArgument </para>
        /// </summary>
        /// <param name="context">Argument DisplayName </param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [RefreshProperties(RefreshProperties.All)] //命令行刷新模式
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The filter is looked up again each time the dialog opens. If no matching attribute
            // is found, the empty string leaves the dialog without a filter.
            using (OpenFileDialog openFileDialog = new OpenFileDialog { Filter = Filter(context) })
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Type 0 returns the bare path. Any other type wraps it in double quotes, so a
                    // path containing spaces stays one argument when the value is used as a
                    // command line.
                    if (mType == 0)
                    {
                        return openFileDialog.FileName;
                    }
                    //path must contains " sign because of space exists
                    return "\"" + openFileDialog.FileName + "\"";
                }
            }
            // On cancel the incoming value is returned, so the property keeps what it had.
            return value;
        }
        #endregion

        #region - Member Function -

        /// <summary>
        /// Scans every property of the edited object and returns the filter of the first one that
        /// has a FilterPropertyAttribute and the same DisplayName as the edited property, compared
        /// without regard to case. When two properties share a display name, the first one
        /// enumerated wins.
        /// </summary>
        private string Filter(ITypeDescriptorContext context)
        {
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(context.Instance))
            {
                var attr = pd.Attributes[typeof(FilterPropertyAttribute)];
                if (attr != null &&
                    string.CompareOrdinal(pd.DisplayName.ToUpper(), context.PropertyDescriptor.DisplayName.ToUpper()) == 0)
                {
                    return ((FilterPropertyAttribute)attr).Filter;
                }
            }
            return string.Empty;
        }
        #endregion

        #region - constructor -
        /// <summary>
        /// A non-zero type makes EditValue return the path in quotes.
        /// </summary>
        public FileNameBrowse(int type)
        {
            mType = type;
        }

        /// <summary>
        /// Used by PropertyDescriptor.GetEditor for [Editor(typeof(FileNameBrowse), typeof(UITypeEditor))];
        /// mType stays 0, the plain path.
        /// </summary>
        public FileNameBrowse()
        {
        }
        #endregion

        #region - member -
        /// <summary>
        /// Zero selects the plain, unquoted path.
        /// </summary>
        private int mType = 0;
        #endregion
    }
    #endregion

    #region - FilterPropertyAttribute -

    /// <summary>
    ///  文件路径属性标选器 可以标注指定扩展名的文件类型 <para> 对目标属性容器进行过滤 配合FileNameBrowse使用 设定文件过滤器</para>
    /// <para> 本类可以直接使用如下 对系统库对库进行扩展 </para>
    /// <para> TXTFileNameFilter 标识txt后缀名的文件筛选器  </para>
    /// <para> XMLFileNameFilter 标识xml后缀名的文件筛选器  </para>
    /// <para> ExcelFileNameFilter 标识excel后缀名的文件筛选器  </para>
    /// <para> WordFileNameFilter 标识word后缀名的文件筛选器  </para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class FilterPropertyAttribute : Attribute
    {
        /// <summary>
        /// Filter text in the OpenFileDialog format of description and pattern pairs separated by
        /// '|', stored exactly as given.
        /// </summary>
        private string mFilter = null;
        public FilterPropertyAttribute(string filter)
        {
            mFilter = filter;
        }

        public string Filter { get { return mFilter; } }
    }

    /// <summary>
    /// Each subclass below passes a fixed filter string to the base, so it can be used in place of
    /// FilterPropertyAttribute with that text; every one ends with an All files entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TXTFileNameFilterAttribute : FilterPropertyAttribute
    {
        public TXTFileNameFilterAttribute() : base("Txt files (*.txt)|*.txt|All files (*.*)|*.*"){}
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XMLFileNameFilterAttribute : FilterPropertyAttribute
    {
        public XMLFileNameFilterAttribute() : base("XML files (*.xml)|*.xml|All files (*.*)|*.*") { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExcelFileNameFilterAttribute : FilterPropertyAttribute
    {
        public ExcelFileNameFilterAttribute() : base("Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 Workbook (*.xls)|*.xls|All files (*.*)|*.*") { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class WordFileNameFilterAttribute : FilterPropertyAttribute
    {
        public WordFileNameFilterAttribute() : base("Word Document (*.docx)|*.docx|Word 97-2003 Document (*.doc)|*.doc|All files (*.*)|*.*") { }
    }
    #endregion

    #region - FolderNameBrowse -

    /// <summary>
    /// 该类用于实现KSJ.SDK.PropertyGrid.BaseProperties下共用对象List属性类型
    /// 用于实现设置文件夹路径语法
    /// <para> 使用示例 </para>
    /// <para>
    /// [Editor(typeof(FolderNameBrowse), typeof(UITypeEditor))]
    /// <para>DisplayName 为显示在PropertyGrid的全局变量名</para>
    /// <para>Value 全局变量类型决定了是编辑变量还是将要执行的命令</para>
    /// </para>
    /// <para>
    /// [Editor(typeof(FolderNameBrowse), typeof(UITypeEditor))]
    /// public string FileDirectory = string.Empty;
    /// </para>
    /// </summary>
    public sealed class FolderNameBrowse : UITypeEditor
    {
        #region - Override Function -

        /// <summary>
        /// 将UI绑定在文件夹浏览对话框上的方法
        /// <para>最后返回value值 对应变量可为String(引号表示命令行空格)</para>
        /// </summary>
        /// <param name="context">Argument DisplayName </param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // No filter or start folder is set, so the dialog opens with its defaults.
            using (var folderDialog = new FolderBrowserDialog())
            {
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    // Same quoting rule as FileNameBrowse: type 0 gives the bare path, any other
                    // type gives it in double quotes.
                    if (mType == 0)
                        return folderDialog.SelectedPath;
                    return "\"" + folderDialog.SelectedPath + "\"";
                }
            }
            // Cancel keeps the current value.
            return value;
        }
        #endregion

        #region - GetEditStyle - 
        /// <summary>
        /// Modal gives the property row a button that opens the folder dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        #endregion

        #region - constructor -
        /// <summary>
        /// A non-zero type makes EditValue quote the selected path.
        /// </summary>
        public FolderNameBrowse(int type)
        {
            mType = type;
        }

        /// <summary>
        /// Used by PropertyDescriptor.GetEditor for [Editor(typeof(FolderNameBrowse), typeof(UITypeEditor))];
        /// mType stays 0, the plain path.
        /// </summary>
        public FolderNameBrowse()
        {
        }
        #endregion

        #region - member -
        /// <summary>
        /// Zero selects the plain, unquoted path.
        /// </summary>
        private int mType = 0;
        #endregion
    }
    #endregion

    #region - ImageViewer -

    /// <summary>
    /// 该类用于实现BaseProperties下共用对象List属性类型
    /// 用于在PropertyGrid中打开图片查看窗口
    /// </summary>
    public sealed class ImageViewer : UITypeEditor
    {
        /// <summary>
        /// Title and image path for the viewer. The constructor sets them and ResetData can replace
        /// them; they reach the window only on the next EditValue.
        /// </summary>
        private string mFormText = null;
        private string mImagePath = null;
        /// <summary>
        /// Grid whose parent form owns the viewer window; it is also stored in the window's Tag.
        /// </summary>
        private System.Windows.Forms.PropertyGrid mPropertyGrid = null; 
        /// <summary>
        /// The single viewer window for this editor, or null before the first EditValue.
        /// </summary>
        private ImageViewForm mFormViewImage = null;
        #region - Member Function -

        /// <summary>
        /// The editor is built with its data, so each instance carries its own title, path and
        /// grid.
        /// </summary>
        public ImageViewer(string formText, string imagePath, System.Windows.Forms.PropertyGrid propertyGrid)
        {
            mFormText = formText;
            mImagePath = imagePath;
            mPropertyGrid = propertyGrid;
        }
        #endregion

        #region - Override Function -

        /// <summary>
        /// 打开图片查看窗口，窗口已打开时刷新其标题和图片，最后返回value值
        /// </summary>
        /// <param name="context">Argument DisplayName </param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [RefreshProperties(RefreshProperties.All)] //命令行刷新模式
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // A new window is built when none exists yet or the previous one has been disposed,
            // which happens after a window shown with Show is closed.
            if(mFormViewImage == null || mFormViewImage.IsDisposed)
            {
                mFormViewImage = new ImageViewForm(mFormText, mImagePath);
                mFormViewImage.Tag = mPropertyGrid;
                // Show is modeless, so EditValue returns at once and the grid stays usable while
                // the image is open.
                mFormViewImage.Show(mPropertyGrid.ParentForm);
            }
            else
            {
                // An open window is updated in place with the current title and path, which is how
                // values from ResetData take effect.
                mFormViewImage.InitForm(mFormText, mImagePath);
            }
          
            // The property value is never changed; the editor only opens the viewer.
            return value;
        }
        #endregion

        /// <summary>
        /// Only stores the new values; an open window is not updated until the next EditValue.
        /// </summary>
        public void ResetData(string formText,string imagePath)
        {
            mFormText = formText;
            mImagePath = imagePath;
        }
        #region - GetEditStyle - 
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
        #endregion
    }
    /// <summary>
    /// Window that shows one image from a path in a PictureBox filling the client area.
    /// </summary>
    public class ImageViewForm : Form
    {
        private string mFormTitle = null;
        private string mImagePath = null;
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// The constructor only stores the title and path; they are applied here, on first load,
        /// through InitForm.
        /// </summary>
        private void ImageViewForm_Load(System.Object sender, System.EventArgs e)
        {
            InitForm(mFormTitle,mImagePath);

        }

        #endregion



        /// <summary>
        /// InitializeComponent must run first so pictureBox1 exists before InitForm is called from
        /// Load.
        /// </summary>
        public ImageViewForm(string formTitle, string imagePath)
        {
            InitializeComponent();
            mFormTitle = formTitle;
            mImagePath = imagePath;
        }

        /// <summary>
        /// A null or empty title keeps the current window text, which starts as the designer
        /// default; the image path is always applied.
        /// </summary>
        public void InitForm(string formTitle, string imagePath)
        {
            if (!string.IsNullOrEmpty(formTitle))
            {
                Text = formTitle;
            }

            pictureBox1.ImageLocation = imagePath;
        }

        //Form 重写dispose 以清理组件列表
        protected override void Dispose(bool disposing)
        {
            // Releases designer-held components only on an explicit dispose, not from the
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Windows 窗体设计器所必需的

        private System.ComponentModel.IContainer components;

        //注意: 以下过程是 Windows 窗体设计器所必需的
        //可以使用 Windows 窗体设计器进行修改。  
        //不要使用代码编辑器修改它。
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// Sets a fixed-border window with a client area of 776 by 518, where the picture box fills
        /// the whole area.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(776, 518);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // ImageViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(776, 518);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ImageViewForm";
            this.Text = "查看图片";
            this.Load += new System.EventHandler(this.ImageViewForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
    #endregion
}
