/*
 * Runs a Windows Forms demo in which MainForm hands one ExampleProperties object to
 * MultiPropertyGridEx, and the grid shows its property objects on tabs. Attributes on each
 * property pick its display name, category, order, converter and unit. The stored numbers stay in
 * base units, metres and kilograms under the metric setting, while the converters show and parse
 * them in each property's own unit. The constructor makes SerialNumber read-only through the
 * type's declared attribute before it builds the grid. The View image button reads the path chosen
 * on the Files tab and reuses one ImageViewer for every later click.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LORDEVEL.SDK.PropertyGrid.Example
{
    #region - Sample Properties -

    /// <summary>
    /// Materials, shown by their Description through LocalizationEnumConverter.
    /// </summary>
    public enum Material
    {
        [Description("Stainless steel")]
        Steel,
        [Description("Aluminium alloy")]
        Aluminium,
        /// <summary>
        /// Plastic has no Description, so it is shown and parsed by its name, as the tests check
        /// for Shape.Square.
        /// </summary>
        Plastic
    }

    /// <summary>
    /// Nested object: expandable through PropertySorter, its own value cell blank.
    /// </summary>
    public class OffsetProperties : BasePropertyChild
    {
        /// <summary>
        /// The signed converter keeps a typed minus sign, so "-25" becomes a negative value; the
        /// default -0.0125 m is 12.5 mm.
        /// </summary>
        [PropertyOrder(0)]
        [LocalizationDisplayName("Offset X")]
        [LocalizationDescription("Signed offset along X, kept with its sign.")]
        [TypeConverter(typeof(SignedMeasureUnitConverter))]
        [MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)]
        public double OffsetX { get; set; } = -0.0125;

        /// <summary>
        /// The unsigned converter parses "-4" to 0.004 m; the default 0.004 m shows as "4.00 [mm]",
        /// since millimetres get two decimals.
        /// </summary>
        [PropertyOrder(1)]
        [LocalizationDisplayName("Offset Y")]
        [LocalizationDescription("Offset along Y; a minus sign is dropped.")]
        [TypeConverter(typeof(MeasureUnitConvertor))]
        [MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)]
        public double OffsetY { get; set; } = 0.004;
    }

    /// <summary>
    /// Lengths, weights, a flag and an enum; lengths are stored in metres, weights in kilograms.
    /// </summary>
    public class MachineProperties : BasePropertyClass
    {
        public MachineProperties() : base("Machine")
        {
        }

        /// <summary>
        /// SetPropertyReadOnly rewrites this declared ReadOnly attribute and throws
        /// InvalidOperationException for a property without one, so ReadOnly(false) has to stay
        /// here for MainForm's constructor to lock the field.
        /// </summary>
        [PropertyOrder(0)]
        [LocalizationDisplayName("Serial number")]
        [LocalizationCategory("General", 18)]
        [LocalizationDescription("Made read-only at start by BaseProperties.SetPropertyReadOnly.")]
        [ReadOnly(false)]
        public string SerialNumber { get; set; } = "SN-0001";

        [PropertyOrder(1)]
        [LocalizationDisplayName("Material")]
        [LocalizationCategory("General", 18)]
        [LocalizationDescription("Shown by the Description of each member.")]
        [TypeConverter(typeof(LocalizationEnumConverter))]
        public Material Material { get; set; } = Material.Steel;

        [PropertyOrder(2)]
        [LocalizationDisplayName("Enabled")]
        [LocalizationCategory("General", 18)]
        [LocalizationDescription("Shown as True or False.")]
        [TypeConverter(typeof(LocalizationBooleanConverter))]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// PropertyOrder starts again at 0 in each category, and equal orders fall back to name
        /// order. The default 0.0125 m shows as "12.50 [mm]".
        /// </summary>
        [PropertyOrder(0)]
        [LocalizationDisplayName("Thickness")]
        [LocalizationCategory("Size", 19)]
        [LocalizationDescription("Thickness in millimetres.")]
        [TypeConverter(typeof(MeasureUnitConvertor))]
        [MeasureUnitProperty(GlobalData.MeterUnit.Millimeter)]
        public double Thickness { get; set; } = 0.0125;

        /// <summary>
        /// The default 0.123 m shows as "12.3 [cm]". A bare "25" is read in centimetres, giving
        /// 0.25 m, and "10 [in]" gives 0.254 m.
        /// </summary>
        [PropertyOrder(1)]
        [LocalizationDisplayName("Width")]
        [LocalizationCategory("Size", 19)]
        [LocalizationDescription("Width in centimetres; \"25\" or \"10 [in]\" can be typed.")]
        [TypeConverter(typeof(MeasureUnitConvertor))]
        [MeasureUnitProperty(GlobalData.MeterUnit.Centimeter)]
        public double Width { get; set; } = 0.123;

        /// <summary>
        /// 1.5 shows as "1.500 [m]"; under the imperial setting the same stored number shows as
        /// "1.500 [ft]".
        /// </summary>
        [PropertyOrder(2)]
        [LocalizationDisplayName("Length")]
        [LocalizationCategory("Size", 19)]
        [LocalizationDescription("Length in metres.")]
        [TypeConverter(typeof(MeasureUnitConvertor))]
        [MeasureUnitProperty(GlobalData.MeterUnit.Meter)]
        public double Length { get; set; } = 1.5;

        /// <summary>
        /// Get-only, so the nested object can't be reassigned; with no converter of its own, its
        /// row text is empty.
        /// </summary>
        [PropertyOrder(3)]
        [LocalizationDisplayName("Offset")]
        [LocalizationCategory("Size", 19)]
        [LocalizationDescription("A nested BasePropertyChild.")]
        public OffsetProperties Offset { get; } = new OffsetProperties();

        /// <summary>
        /// Unit 0 is grams: the default 0.25 kg shows as "250.0000 [g]", and "1.2 [kg]" is stored
        /// as 1.2.
        /// </summary>
        [PropertyOrder(0)]
        [LocalizationDisplayName("Part weight")]
        [LocalizationCategory("Weight", 20)]
        [LocalizationDescription("Weight in grams; \"1.2 [kg]\" can be typed.")]
        [TypeConverter(typeof(WeightUnitConverter))]
        [WeightUnitProperty(0)]
        public double PartWeight { get; set; } = 0.25;

        /// <summary>
        /// Unit 1 is kilograms: 12.5 shows as "12.5000 [kg]", and "250 [g]" is stored as 0.25.
        /// </summary>
        [PropertyOrder(1)]
        [LocalizationDisplayName("Total weight")]
        [LocalizationCategory("Weight", 20)]
        [LocalizationDescription("Weight in kilograms.")]
        [TypeConverter(typeof(WeightUnitConverter))]
        [WeightUnitProperty(1)]
        public double TotalWeight { get; set; } = 12.5;

        /// <summary>
        /// The signed converter keeps a minus sign, so "-50" is stored as -0.05, where
        /// WeightUnitConverter would store 0.05.
        /// </summary>
        [PropertyOrder(2)]
        [LocalizationDisplayName("Balance")]
        [LocalizationCategory("Weight", 20)]
        [LocalizationDescription("Signed weight in grams.")]
        [TypeConverter(typeof(SignedWeightUnitConverter))]
        [WeightUnitProperty(0)]
        public double Balance { get; set; } = -0.05;
    }

    /// <summary>
    /// A file path with an image filter, and a folder path.
    /// </summary>
    public class FileProperties : BasePropertyClass
    {
        public FileProperties() : base("Files")
        {
        }

        /// <summary>
        /// Empty by default, and ViewButton_Click refuses an empty path. The filter alternates a
        /// label and its semicolon-separated patterns, with "|" between them.
        /// </summary>
        [PropertyOrder(0)]
        [LocalizationDisplayName("Image file")]
        [LocalizationDescription("Chosen with \"...\"; the View image button shows it.")]
        [Editor(typeof(FileNameBrowse), typeof(UITypeEditor))]
        [FilterProperty("Image files (*.png;*.jpg;*.bmp;*.gif)|*.png;*.jpg;*.bmp;*.gif|All files (*.*)|*.*")]
        public string ImageFile { get; set; } = string.Empty;

        [PropertyOrder(1)]
        [LocalizationDisplayName("Output folder")]
        [LocalizationDescription("Chosen with \"...\".")]
        [Editor(typeof(FolderNameBrowse), typeof(UITypeEditor))]
        public string OutputFolder { get; set; } = string.Empty;
    }

    /// <summary>
    /// The object given to MultiPropertyGridEx: each property object gets a tab.
    /// </summary>
    public class ExampleProperties : BasePropertyClass
    {
        public ExampleProperties() : base("Example")
        {
        }

        /// <summary>
        /// Each get-only, non-null property object becomes its own tab, titled by the name given to
        /// its base constructor: Machine and Files.
        /// </summary>
        public MachineProperties Machine { get; } = new MachineProperties();

        public FileProperties Files { get; } = new FileProperties();
    }

    #endregion

    #region - Main Form -

    /// <summary>
    /// A MultiPropertyGridEx over ExampleProperties, and a button that opens the chosen image in an
    /// ImageViewer.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The grid edits this object in place, and the button reads Files.ImageFile straight from
        /// it.
        /// </summary>
        private readonly ExampleProperties mProperties = new ExampleProperties();
        private readonly MultiPropertyGridEx mGridEx;
        /// <summary>
        /// Null until the first click with a path; from then on the same viewer is reused.
        /// </summary>
        private ImageViewer mImageViewer = null;

        public MainForm(bool showSelfOnly)
        {
            // The change is made on the type's declared attribute, so it affects every
            // MachineProperties instance and not only mProperties. GetVariableName returns
            // "SerialNumber" from the lambda.
            BaseProperties.SetPropertyReadOnly(typeof(MachineProperties),
                BaseProperties.GetVariableName<MachineProperties, string>(m => m.SerialNumber), true);

            // When showSelfOnly is true, one tab holds mProperties itself; when false, there is
            // one tab per property object.
            mGridEx = new MultiPropertyGridEx(mProperties, showSelfOnly) { Dock = DockStyle.Fill };
            var viewButton = new Button { Text = "View image", Dock = DockStyle.Bottom };
            viewButton.Click += ViewButton_Click;

            Text = "PropertyGrid example";
            ClientSize = new System.Drawing.Size(420, 520);
            // Adding the bottom-docked button after the fill-docked grid lets the button take its
            // strip first, and the grid fills what is left.
            Controls.Add(mGridEx);
            Controls.Add(viewButton);
        }

        /// <summary>
        /// Does the grid's part for ImageViewer: creates it once with the grid on the selected tab,
        /// and resets its title and image before showing it again.
        /// </summary>
        private void ViewButton_Click(object sender, EventArgs e)
        {
            var imagePath = mProperties.Files.ImageFile;
            // A blank path stops here with a message, before any viewer exists.
            if (string.IsNullOrEmpty(imagePath))
            {
                MessageBox.Show(this, "Choose an image file on the Files tab first.", Text);
                return;
            }

            var title = Path.GetFileName(imagePath);
            if (mImageViewer == null)
            {
                // Single throws if there is no TabControl or more than one, and likewise for the
                // PropertyGrid on the selected page. The viewer keeps this grid even after the
                // user switches tabs.
                var tabControl = mGridEx.Controls.OfType<TabControl>().Single();
                var grid = tabControl.SelectedTab.Controls.OfType<System.Windows.Forms.PropertyGrid>().Single();
                mImageViewer = new ImageViewer(title, imagePath, grid);
            }
            else
            {
                mImageViewer.ResetData(title, imagePath);
            }
            // EditValue hands back the value it is given and opens the window; here the result is
            // ignored.
            mImageViewer.EditValue(null, null, imagePath);
        }

        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // "--self" on the command line shows the root object on a single tab.
            Application.Run(new MainForm(args.Contains("--self")));
        }
    }

    #endregion
}
