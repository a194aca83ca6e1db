/*
 * Lets the user pick attributes, edit their values and keep that choice between sessions, while
 * also showing a name for the palette's current product. Each chosen attribute is an
 * AttributeControl in the Attributes panel, and the panel's children are the only store of the
 * user's choice. Attributes come from the selection dialog, from saved settings at construction,
 * or through the AttributeList setter, and all three paths go through AddAttribute, which rejects
 * an id already shown. The AttributeList getter returns the mapped attributes, flagged false,
 * followed by the user's attributes, flagged true.
 */
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using WeldaRo.Settings;
using Newtonsoft.Json;
using System.Linq;
using AllplanWpfControls;
using WeldaRo.Util;

namespace WeldaRo.Views.Style
{
    public partial class AttributeInputControl : UserControl, INotifyPropertyChanged, ISerializableSettings
    {
        private string productName = "";

        public string DefaultAttributeMappingPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"Plugins\Ixlavio\Mapping_Allplan_Attributes.csv");

        public AttributeInputControl()
        {
            DataContext = this;
            Globals.Palette.ProductSet += ProductSet;
            InitializeComponent();
            // InitializeComponent must run before this call, because AddAttribute adds to the
            // Attributes panel that InitializeComponent creates from the XAML.
            LoadSettings(Globals.Settings.LoadedSettings);
        }

        private void ProductSet()
        {
            // With no product, or with neither attribute key present, ProductName keeps its
            // previous value.
            Product product = Globals.Palette.CurrentProduct;
            if (product != null)
            {
                if (Product.HasAttribute(product.Data, "BIM_REVIT_TYPE"))
                {
                    ProductName = Product.GetAttributeValue(product.Data, "BIM_REVIT_TYPE");
                }
                else if (Product.HasAttribute(product.Data, "DESCRIPTION_SHORT"))
                {
                    ProductName = Product.GetAttributeValue(product.Data, "DESCRIPTION_SHORT");
                }
            }

        }
        public event PropertyChangedEventHandler PropertyChanged;

        public string ProductName
        {
            get => productName;
            // The change event is raised on every assignment, even when the value is the same.
            set
            {
                productName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProductName"));
            }
        }

        /// <summary>
        /// Returns false when the id is already shown or when any step throws; the exception is
        /// printed. A null attributeValue takes the attribute's default, while an empty string is
        /// kept as given.
        /// </summary>
        private bool AddAttribute(int id, string attributeValue = null)
        {
            try
            {
                //make sure attribute is not added more than once
                foreach (var item in Attributes.Children)
                {
                    AttributeControl attributeControl = item as AttributeControl;
                    Attribute control = attributeControl.DataContext as Attribute;
                    if (control.AttributeId == id)
                    {
                        return false;
                    }
                }


                string name = (string)Globals.AttributeQuery.get_name(id);
                string type = (string)Globals.AttributeQuery.get_type(id);
                string defaultValue = (string)Globals.AttributeQuery.get_default(id);

                Attribute attr = new Attribute()
                {
                    AttributeId = id,
                    AttributeName = name,
                    AttributeType = type,
                    InputValue = attributeValue == null ? defaultValue : attributeValue
                };
                
                // Enum attributes offer their enum values as choices; every other type offers its
                // values list.
                if(type  == "Enum")
                {
                    List<string> enum_values = (List<string>)Globals.AttributeQuery.get_enum_values(id);
                    attr.PossibleValues = enum_values;
                }
                else {
                    List<string> values_list = (List<string>)Globals.AttributeQuery.get_values_list(id);
                    attr.PossibleValues = values_list;
                }
                
                
                Attributes.Children.Add(new AttributeControl(this, attr));
                return true;
            }
            catch (Exception ex)
            {
                Exceptions.PrintException("AddAttribute", ex, true);
                return false;
            }
        }
        private void AddAttributeClick(object sender, RoutedEventArgs e)
        {
            int id = (int)Globals.AttributeQuery.select_attribute();
            // An id of zero or less means nothing was selected.
            if (id <= 0)
                return;
            // Any false result is reported with the already-selected message.
            if (!(AddAttribute(id)))
                MessageBox.Show(Globals.Localization.CurrentLanguage["MessageBox_AttributeAlreadySelected"]);
        }

        public void RemoveAttribute(AttributeControl attribute)
        {
            // Once the control is removed, its attribute no longer appears in SaveSettings or in
            // the AttributeList getter, since both read the panel's children.
            Attributes.Children.Remove(attribute);
        }



        /// <summary>
        /// Rows are read with the static GetList after LoadData has read the CSV at
        /// DefaultAttributeMappingPath. Then three fixed String entries with ids 1332, 449 and 789
        /// are appended, holding the catalogue, the selected section and the version. All of them
        /// carry false, so they are neither saved nor added back by the AttributeList setter.
        /// </summary>
        private List<(int, string, string, bool)> GetMappedAttributes()
        {
            AttributeCsvData mappingData = new AttributeCsvData();
            mappingData.LoadData(DefaultAttributeMappingPath);
            List<(int, string, string, bool)> AttributeMapping = AttributeCsvData.GetList();

            AttributeMapping.Add((1332, Globals.Palette.InputOptions.Catalogue, "String", false));
            AttributeMapping.Add((449, Globals.Settings.LoadedSettings.SelectedSection, "String", false));
            AttributeMapping.Add((789, Globals.Version, "String", false));
            return AttributeMapping;
        }

        private List<(int, string, string, bool)> GetUserDefinedAttributes()
        {
            List<(int, string, string, bool)> AttributeSelection = new List<(int, string, string, bool)>();
            foreach (var item in Attributes.Children)
            {
                AttributeControl attributeControl = item as AttributeControl;
                Attribute control = attributeControl.DataContext as Attribute;
                // The flag is always true here, which marks these entries as user-defined.
                AttributeSelection.Add((control.AttributeId, control.InputValue, control.AttributeType, true));
            }

            return AttributeSelection;
        }

        public void LoadSettings(UISettings settings)
        {
            // The stored value is a JSON array of objects with id and value fields, as written by
            // SaveSettings. The type field is ignored on load.
            string attrName = "Attribute_Default";
            if (settings.Contains(attrName))
            {
                string json = settings[attrName].Value;
                try
                {
                    dynamic obj = JsonConvert.DeserializeObject(json);
                    foreach (var item in obj)
                    {
                        int attributeId = (int)item.id;
                        AddAttribute(attributeId, (string)item.value);
                    }
                }
                catch (Exception ex)
                {
                    // If the JSON is malformed partway through, the attributes added before the
                    // failure stay in the panel.
                    Exceptions.PrintException("AttributeInputControl.LoadSettings", ex, true);
                }
            }
        }

        public void SaveSettings(UISettings settings)
        {
            // For two entries this gives JSON such as
            // [{"id":12,"value":"A","type":"String"},{"id":40,"value":"","type":"Enum"}].
            var el = GetUserDefinedAttributes().Where(a => a.Item4 == true).Select(a => new { id = a.Item1, value = a.Item2, type = a.Item3 }).ToList();
            settings["Attribute_Default"].Value = JsonConvert.SerializeObject(el);
        }

        public List<(int, string, string, bool)> AttributeList
        {
            get
            {
                var attributes = GetMappedAttributes();
                attributes.AddRange(GetUserDefinedAttributes());
                return attributes;
            }
            set
            {
                foreach (var item in value)
                {
                    // Only entries flagged true are added, so mapped entries taken from the getter
                    // are skipped when passed back. Ids already shown are ignored by AddAttribute.
                    if (item.Item4)
                    {
                        AddAttribute(item.Item1, item.Item2);
                    }
                }
            }
        }
    }
}
