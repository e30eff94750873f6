/*
 * XmlSerializer contract classes for the filter part of a CalDAV calendar-query, in the
 * urn:ietf:params:xml:ns:caldav namespace. CalendarQueryFilter holds the top comp-filter. Each
 * ComponentFilter names a component in its name attribute and can hold one nested comp-filter, one
 * prop-filter and one time-range. An event search in a window is therefore written as a VCALENDAR
 * filter holding a VEVENT filter that holds the time-range.
 */
#nullable disable

namespace CalDAV.CalDAVContract {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:ietf:params:xml:ns:caldav")]
    public class CalendarQueryFilter {
        
        /// <summary>
        /// The property is named Query but maps to the comp-filter element, the only child this
        /// class writes under the filter.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("comp-filter")]
        public ComponentFilter Query { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:ietf:params:xml:ns:caldav")]
    public class ComponentFilter {
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("comp-filter")]
        public ComponentFilter CompFilter { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("prop-filter")]
        public PropertyFilter PropertyFilter { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("time-range")]
        public TimeRange TimeRange { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:ietf:params:xml:ns:caldav")]
    public class PropertyFilter {
        
        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("text-match")]
        public TextMatch TextMatch { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:ietf:params:xml:ns:caldav")]
    public class TextMatch {
        
        /// <summary>
        /// XmlText maps the element's character content, so
        /// &lt;text-match&gt;Standup&lt;/text-match&gt; gives Value "Standup". Attributes on
        /// text-match have no property and are neither read nor written.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }
}
