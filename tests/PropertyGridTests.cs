/*
 * Unit tests for the property grid library, run against Sample, Ordered and Holder, classes
 * declared with its attributes. Show and Parse look up a property's descriptor on mSample and call
 * its converter with a GridContext, as a grid would. One test switches the shared GlobalData
 * singleton to imperial by reflection and restores metric afterwards. SetPropertyReadOnly and
 * SetPropertyVisible change the Sample type itself, so their effect lasts for the rest of the run.
 * The ImageViewer test writes two small PNGs to temp files and pumps messages until the picture
 * box has loaded each one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LORDEVEL.SDK.PropertyGrid.Tests
{
    /// <summary>
    /// Round has a Description and Square has none, so the enum test covers both the description
    /// path and the name path.
    /// </summary>
    public enum Shape
    {
        [Description("Round shape")]
        Round,
        Square
    }

    /// <summary>
    /// A property class declared the way the library's doc comments show.
    /// </summary>
    public class Sample : BasePropertyClass
    {
        /// <summary>
        /// The name given to the base becomes the tab text in MultiPropertyGridEx, as Holder's
        /// "One" and "Two" show.
        /// </summary>
        public Sample(string name) : base(name) { }

        /// <summary>
        /// Order 5 gives a category of 15 tab characters followed by "Sizes".
        /// </summary>
        [LocalizationCategory("Sizes", 5)]
        [TypeConverter(typeof(MeasureUnitConvertor)), MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)]
        public double Millimetres { get; set; }

        [TypeConverter(typeof(MeasureUnitConvertor)), MeasureUnitProperty(GlobalData.MeterUnit.Centimeter)]
        public double Centimetres { get; set; }

        [TypeConverter(typeof(MeasureUnitConvertor)), MeasureUnitProperty(GlobalData.MeterUnit.Meter)]
        public double Metres { get; set; }

        [TypeConverter(typeof(SignedMeasureUnitConverter)), MeasureUnitProperty(GlobalData.MeterUnit.Centimeter)]
        public double SignedCentimetres { get; set; }

        /// <summary>
        /// With no MeasureUnitProperty, the value is shown with four decimals and no unit, so
        /// 1.23456 becomes "1.2346".
        /// </summary>
        [TypeConverter(typeof(MeasureUnitConvertor))]
        public double Plain { get; set; }

        [TypeConverter(typeof(WeightUnitConverter)), WeightUnitProperty(0)]
        public double Grams { get; set; }

        [TypeConverter(typeof(WeightUnitConverter)), WeightUnitProperty(1)]
        public double Kilograms { get; set; }

        [TypeConverter(typeof(SignedWeightUnitConverter)), WeightUnitProperty(0)]
        public double SignedGrams { get; set; }

        [TypeConverter(typeof(LocalizationBooleanConverter))]
        public bool Flag { get; set; }

        [TypeConverter(typeof(LocalizationEnumConverter))]
        public Shape Shape { get; set; }

        [Editor(typeof(FileNameBrowse), typeof(UITypeEditor))]
        [FilterProperty("Txt files (*.txt)|*.txt|All files (*.*)|*.*")]
        public string FileDirectory { get; set; }

        [Editor(typeof(FolderNameBrowse), typeof(UITypeEditor))]
        public string FolderDirectory { get; set; }

        /// <summary>
        /// ReadOnly and Browsable are declared so that SetPropertyReadOnly and SetPropertyVisible
        /// have an attribute to change; Plain has neither, so those calls throw on it.
        /// </summary>
        [ReadOnly(false)]
        public string Locked { get; set; }

        [Browsable(true)]
        public string Shown { get; set; }
    }

    /// <summary>
    /// Alpha and Child have no order and sort between -1 and 2, and the two order-2 properties fall
    /// back to name order, giving Zeta, Alpha, Child, Aleph, Beta.
    /// </summary>
    public class Ordered : BasePropertyClass
    {
        public Ordered() : base("Ordered") { }

        [PropertyOrder(2)]
        public string Beta { get; set; }

        public string Alpha { get; set; }

        [PropertyOrder(-1)]
        public string Zeta { get; set; }

        [PropertyOrder(2)]
        public string Aleph { get; set; }

        /// <summary>
        /// A BasePropertyChild still appears among the sorted properties, and its text converts to
        /// an empty string.
        /// </summary>
        public BasePropertyChild Child { get; set; } = new BasePropertyChild();
    }

    /// <summary>
    /// Only First and Second are non-null BasePropertyClass values, so only they become tabs; the
    /// null Missing and the string Text are left out.
    /// </summary>
    public class Holder : BasePropertyClass
    {
        public Holder() : base("Holder") { }

        public Sample First { get; set; } = new Sample("One");

        public Sample Second { get; set; } = new Sample("Two");

        public Sample Missing { get; set; }

        public string Text { get; set; } = "not a page";
    }

    /// <summary>
    /// The context a PropertyGrid hands to a converter: the edited object and its property.
    /// </summary>
    internal class GridContext : ITypeDescriptorContext
    {
        /// <summary>
        /// Only Instance and PropertyDescriptor carry anything: Container and GetService return
        /// null, and the change notifications do nothing.
        /// </summary>
        public GridContext(object instance, PropertyDescriptor descriptor)
        {
            Instance = instance;
            PropertyDescriptor = descriptor;
        }

        public IContainer Container => null;
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public object GetService(Type serviceType) => null;
        public void OnComponentChanged() { }
        public bool OnComponentChanging() => true;
    }

    public class PropertyGridTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test gets a fresh Sample,
        /// though type-level attribute changes carry over.
        /// </summary>
        private readonly Sample mSample = new Sample("Sample");

        /// <summary>
        /// Formats value with the converter of the named property on mSample, passing the instance
        /// and descriptor in the context.
        /// </summary>
        private string Show(string property, object value)
        {
            var descriptor = TypeDescriptor.GetProperties(mSample)[property];
            return descriptor.Converter.ConvertToString(new GridContext(mSample, descriptor), value);
        }

        /// <summary>
        /// The reverse of Show: turns text into the stored value with the same converter and
        /// context.
        /// </summary>
        private object Parse(string property, string text)
        {
            var descriptor = TypeDescriptor.GetProperties(mSample)[property];
            return descriptor.Converter.ConvertFromString(new GridContext(mSample, descriptor), text);
        }

        [Fact]
        public void MultiPropertyGridExShowsOneTabPerPropertyObject()
        {
            var holder = new Holder();
            using (var control = new MultiPropertyGridEx(holder, false))
            {
                // The control's first child is its TabControl, and each page's first child is its
                // PropertyGrid.
                var pages = ((TabControl)control.Controls[0]).TabPages.Cast<TabPage>().ToList();
                Assert.Equal(new[] { "One", "Two" }, pages.Select(p => p.Text));
                Assert.Same(holder.First, ((System.Windows.Forms.PropertyGrid)pages[0].Controls[0]).SelectedObject);
                Assert.Same(holder.Second, ((System.Windows.Forms.PropertyGrid)pages[1].Controls[0]).SelectedObject);
            }
            // With showSelfOnly set, the object itself sits on one page titled with its own name.
            using (var control = new MultiPropertyGridEx(holder, true))
            {
                var page = ((TabControl)control.Controls[0]).TabPages.Cast<TabPage>().Single();
                Assert.Equal("Holder", page.Text);
                Assert.Same(holder, ((System.Windows.Forms.PropertyGrid)page.Controls[0]).SelectedObject);
            }
            Assert.Throws<ArgumentNullException>(() => new MultiPropertyGridEx(null, false));
        }

        [Fact]
        public void PropertySorterOrdersByPropertyOrderThenName()
        {
            var ordered = new Ordered();
            // The class's converter supplies the sorted list; the BrowsableAttribute.Yes filter is
            // what a grid would pass.
            var properties = TypeDescriptor.GetConverter(ordered)
                .GetProperties(null, ordered, new Attribute[] { BrowsableAttribute.Yes });
            Assert.Equal(new[] { "Zeta", "Alpha", "Child", "Aleph", "Beta" },
                properties.Cast<PropertyDescriptor>().Select(p => p.Name));
            Assert.Equal(string.Empty, TypeDescriptor.GetConverter(ordered.Child).ConvertToString(ordered.Child));
        }

        [Fact]
        public void LocalizationCategoryPrefixesTabsAndChecksSortOrder()
        {
            // 20 - 5 = 15 leading tabs.
            Assert.Equal(new string('\t', 15) + "Sizes", TypeDescriptor.GetProperties(mSample)["Millimetres"].Category);
            Assert.Equal("Last", new LocalizationCategory("Last", 20).Category);
            // 20 is the highest order accepted; 21 throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new LocalizationCategory("Bad", 21).Category);
        }

        [Fact]
        public void LengthsShowInTheirUnitAndParseToMetres()
        {
            // Millimetres get two decimals, centimetres one and metres three; a property with no
            // unit attribute gets four.
            Assert.Equal("12.50 [mm]", Show("Millimetres", 0.0125));
            Assert.Equal("12.3 [cm]", Show("Centimetres", 0.123));
            Assert.Equal("1.500 [m]", Show("Metres", 1.5));
            Assert.Equal("1.2346", Show("Plain", 1.23456));

            // A unit in brackets overrides the property's unit, so 25 cm typed on a millimetre
            // property still gives 0.25 m.
            Assert.Equal(0.25, (double)Parse("Millimetres", "25 [cm]"), 10);
            Assert.Equal(0.025, (double)Parse("Metres", "25 [mm]"), 10);
            // 12 in = 0.3048 m and 2 ft = 0.6096 m.
            Assert.Equal(0.3048, (double)Parse("Metres", "12 [in]"), 10);
            Assert.Equal(0.6096, (double)Parse("Metres", "2 [ft]"), 10);
            // Bare numbers are read in the property's unit; the unsigned converter drops the minus
            // sign and the signed one keeps it.
            Assert.Equal(0.25, (double)Parse("Centimetres", "25"), 10);
            Assert.Equal(0.25, (double)Parse("Centimetres", "-25"), 10);
            Assert.Equal(-0.25, (double)Parse("SignedCentimetres", "-25"), 10);

            // Unreadable text throws NotSupportedException, with or without a unit attribute.
            Assert.Throws<NotSupportedException>(() => Parse("Centimetres", "abc"));
            Assert.Throws<NotSupportedException>(() => Parse("Plain", "abc"));

            // Imperial projects store feet and show Meter properties in ft, the rest in in.
            var unit = typeof(GlobalData).GetProperty("MeasureUnit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The setting lives on the shared singleton, so the finally block must put Metric back
            // or later tests would see imperial output.
            unit.SetValue(GlobalData.Instance, GlobalData.MeasureUnitType.Imperial);
            try
            {
                Assert.Equal("1.500 [ft]", Show("Metres", 1.5));
                // 1.5 ft × 12 = 18 in, shown with two decimals.
                Assert.Equal("18.00 [in]", Show("Millimetres", 1.5));
                // Showing and then parsing gives back 1.5, so a value survives a round trip in
                // feet.
                Assert.Equal(1.5, (double)Parse("Metres", Show("Metres", 1.5)), 10);
            }
            finally
            {
                unit.SetValue(GlobalData.Instance, GlobalData.MeasureUnitType.Metric);
            }
        }

        [Fact]
        public void WeightsShowInTheirUnitAndParseToKilograms()
        {
            // Unit 0 shows grams and unit 1 kilograms, both with four decimals, while the stored
            // value is kilograms.
            Assert.Equal("250.0000 [g]", Show("Grams", 0.25));
            Assert.Equal("0.2500 [kg]", Show("Kilograms", 0.25));

            Assert.Equal(0.25, (double)Parse("Kilograms", "250 [g]"), 10);
            // A bracketed unit wins here too: 1.2 kg typed on a gram property is stored as 1.2.
            Assert.Equal(1.2, (double)Parse("Grams", "1.2 [kg]"), 10);
            // As with lengths, only the signed converter keeps the minus sign.
            Assert.Equal(0.25, (double)Parse("Grams", "-250"), 10);
            Assert.Equal(-0.25, (double)Parse("SignedGrams", "-250"), 10);
        }

        [Fact]
        public void BooleanShowsAndParsesTrueFalse()
        {
            // The boolean converter both shows and reads the words True and False.
            Assert.Equal("True", Show("Flag", true));
            Assert.Equal(false, Parse("Flag", "False"));
        }

        [Fact]
        public void EnumShowsDescriptionOrNameAndParsesBoth()
        {
            // A member's Description is shown when it has one, otherwise its name, and either form
            // parses back.
            Assert.Equal("Round shape", Show("Shape", Shape.Round));
            Assert.Equal("Square", Show("Shape", Shape.Square));
            Assert.Equal(Shape.Round, Parse("Shape", "Round shape"));
            Assert.Equal(Shape.Square, Parse("Shape", "Square"));
        }

        [Fact]
        public void FileAndFolderEditorsComeFromTheirEditorAttribute()
        {
            var properties = TypeDescriptor.GetProperties(mSample);
            var file = properties["FileDirectory"].GetEditor(typeof(UITypeEditor));
            var folder = properties["FolderDirectory"].GetEditor(typeof(UITypeEditor));
            Assert.IsType<FileNameBrowse>(file);
            Assert.IsType<FolderNameBrowse>(folder);
            // Both editors use the modal style, a dialog opened from the grid, not a drop-down.
            Assert.Equal(UITypeEditorEditStyle.Modal, ((UITypeEditor)file).GetEditStyle(null));
            Assert.Equal(UITypeEditorEditStyle.Modal, ((UITypeEditor)folder).GetEditStyle(null));
        }

        /// <summary>
        /// The picture box loads its ImageLocation in the background; this lets the load finish.
        /// </summary>
        private static Size LoadedSize(PictureBox picture, Size expected)
        {
            // Up to 200 rounds of 10 ms, about two seconds, stopping once the expected size
            // appears; DoEvents processes pending window messages so the background load can
            // finish.
            for (int i = 0; i < 200 && picture.Image?.Size != expected; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return picture.Image.Size;
        }

        [Fact]
        public void ImageViewerOpensOneWindowAndRefreshesIt()
        {
            // The temp files keep their .tmp extension, but their content is PNG.
            var first = Path.GetTempFileName();
            var second = Path.GetTempFileName();
            using (var bitmap = new Bitmap(3, 2))
            {
                bitmap.Save(first, System.Drawing.Imaging.ImageFormat.Png);
            }
            using (var bitmap = new Bitmap(5, 4))
            {
                bitmap.Save(second, System.Drawing.Imaging.ImageFormat.Png);
            }
            using (var form = new Form())
            {
                var grid = new System.Windows.Forms.PropertyGrid();
                form.Controls.Add(grid);
                // The viewer's window is found later as the only form owned by this one.
                form.Show();
                var viewer = new ImageViewer("First", first, grid);

                // EditValue returns the value unchanged and opens the window.
                Assert.Equal("value", viewer.EditValue(null, null, "value"));
                var window = Assert.IsType<ImageViewForm>(form.OwnedForms.Single());
                var picture = (PictureBox)window.Controls[0];
                Assert.Equal("First", window.Text);
                Assert.Equal(new Size(3, 2), LoadedSize(picture, new Size(3, 2)));

                // ResetData followed by EditValue reuses the same window and only changes its
                // title and image.
                viewer.ResetData("Second", second);
                viewer.EditValue(null, null, "value");
                Assert.Same(window, form.OwnedForms.Single());
                Assert.Equal("Second", window.Text);
                Assert.Equal(new Size(5, 4), LoadedSize(picture, new Size(5, 4)));
            }
            // The files are deleted only after the form and its windows are disposed.
            File.Delete(first);
            File.Delete(second);
        }

        [Fact]
        public void GetVariableNameAndAttributeReadTheProperty()
        {
            var ordered = new Ordered();
            // Both overloads return the member name; an expression that is not a bare member
            // access throws MissingMemberException.
            Assert.Equal("Beta", BaseProperties.GetVariableName(() => ordered.Beta));
            Assert.Equal("Beta", BaseProperties.GetVariableName<Ordered, string>(s => s.Beta));
            Assert.Throws<MissingMemberException>(() => BaseProperties.GetVariableName<Ordered, string>(s => s.Beta + "x"));
            // GetVariableAttribute throws InvalidOperationException when the property lacks the
            // attribute.
            Assert.Equal(2, BaseProperties.GetVariableAttribute<PropertyOrderAttribute>(typeof(Ordered), "Beta").Order);
            Assert.Throws<InvalidOperationException>(() => BaseProperties.GetVariableAttribute<PropertyOrderAttribute>(typeof(Ordered), "Alpha"));
        }

        [Fact]
        public void SetPropertyReadOnlyAndVisibleChangeTheDeclaredAttribute()
        {
            // These calls change the Sample type, not just mSample, so their effect lasts for the
            // rest of the run.
            BaseProperties.SetPropertyReadOnly(typeof(Sample), "Locked", true);
            BaseProperties.SetPropertyVisible(typeof(Sample), "Shown", false);
            Assert.True(TypeDescriptor.GetProperties(mSample)["Locked"].IsReadOnly);
            // Once Browsable is false, a query for browsable properties no longer returns Shown.
            Assert.Null(TypeDescriptor.GetProperties(mSample, new Attribute[] { BrowsableAttribute.Yes })["Shown"]);
            Assert.Throws<InvalidOperationException>(() => BaseProperties.SetPropertyReadOnly(typeof(Sample), "Plain", true));
            Assert.Throws<InvalidOperationException>(() => BaseProperties.SetPropertyVisible(typeof(Sample), "Plain", false));
        }
    }
}
