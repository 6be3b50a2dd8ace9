/*
 * A user control that shows a BasePropertyClass object in a tab control, with one PropertyGrid per
 * tab. The constructor builds the layout, rejects a null object and then creates the tabs. It
 * creates either one tab for the object itself, or one tab for each public property whose current
 * value is a BasePropertyClass. Each tab takes its caption from that object's Name. The tabs are
 * built once, during construction.
 */
using System;
using System.Windows.Forms;

namespace LORDEVEL.SDK.PropertyGrid
{
    public class MultiPropertyGridEx : UserControl
    {
        public MultiPropertyGridEx(BasePropertyClass propertyObj, bool showSelfOnly)
        {
            // This must run before ShowPropertiesPage, because AddPropertyPage adds pages to
            // propertyTab, which is created here.
            InitializeComponent();

            if (propertyObj == null)
            {
                throw new ArgumentNullException("propertyObj is null in MultiPropertyGridEx");
            }

            mShowSelfOnly = showSelfOnly;
            mBasePropertyClass = propertyObj;
            ShowPropertiesPage();
        }

        public BasePropertyClass BasePropertyClass
        {
            get { return mBasePropertyClass; }
        }

        #region Private Method

        private void ShowPropertiesPage()
        {
            // When this is false, the root object gets no tab of its own, so a root with no
            // BasePropertyClass-valued properties leaves the tab control empty.
            if (mShowSelfOnly)
            {
                AddPropertyPage(mBasePropertyClass);
            }
            else
            {
                var allProperty = mBasePropertyClass.GetType().GetProperties();

                foreach (var property in allProperty)
                {
                    var value = property.GetValue(mBasePropertyClass, new object[] { });

                    // The type check fails for null values, so a property that is not set adds no
                    // tab.
                    if (value is BasePropertyClass)
                    {
                        AddPropertyPage(value as BasePropertyClass);
                    }
                }
            }
        }

        private void AddPropertyPage(BasePropertyClass propertyObj)
        {
            var propertyGrid = new System.Windows.Forms.PropertyGrid();
            // Fill makes the grid cover the whole tab page.
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.SelectedObject = propertyObj;

            var tabPage = new TabPage(propertyObj.Name);
            propertyTab.TabPages.Add(tabPage);
            tabPage.Controls.Add(propertyGrid);
        }

        #endregion

        #region Protected Method

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.propertyTab = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // propertyTab
            // 
            this.propertyTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyTab.Location = new System.Drawing.Point(0, 0);
            this.propertyTab.Name = "propertyTab";
            this.propertyTab.SelectedIndex = 0;
            this.propertyTab.Size = new System.Drawing.Size(327, 381);
            this.propertyTab.TabIndex = 0;
            // 
            // MultiPropertyGridEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.propertyTab);
            this.Name = "MultiPropertyGridEx";
            this.Size = new System.Drawing.Size(327, 381);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl propertyTab;
        /// <summary>
        /// Both fields are set only in the constructor, before ShowPropertiesPage reads them.
        /// </summary>
        private BasePropertyClass mBasePropertyClass;
        private bool mShowSelfOnly;

        #endregion
    }
}
