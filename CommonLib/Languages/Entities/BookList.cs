/*
 * Describes the layout of one language XML file for System.Xml.Serialization. The root element
 * carries Key and Name attributes and holds repeated Display child elements. Each Display element
 * carries a Key and a Value attribute. LanguageInstance deserializes one BookList per .xml file
 * and copies each Display pair into a dictionary keyed by Display.Key.
 */
namespace CommonLib.Languages.Entities
{
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class BookList
    {

        private BookListDisplay[] displayField;

        private string keyField;

        private string nameField;

        /// <summary>
        /// Maps the repeated Display child elements, with no wrapping element, into this array.
        /// LanguageInstance adds each element's Key to a Dictionary with Add, so two Display
        /// entries with the same Key make loading that file throw.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Display")]
        public BookListDisplay[] Display
        {
            get
            {
                return this.displayField;
            }
            set
            {
                this.displayField = value;
            }
        }

        /// <summary>
        /// Read from a Key attribute on the root element. LanguageInstance keeps it as the language
        /// key that ChangeCurrentLanguage compares against and that LanguageInfoEnitiy turns into a
        /// display name.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class BookListDisplay
    {

        private string keyField;

        private string valueField;

        /// <summary>
        /// The lookup key of one text; the strings in LanguageKeys must match it exactly.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        /// <summary>
        /// The localized text that LanguageInstance.Read returns for Key.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }


}
