/*
 * XmlSerializer contract classes for pieces of a WebDAV multistatus response in the DAV:
 * namespace. They cover a propstat pairing of a prop with its status, and property values for ACL
 * entries, the current user's privileges, supported privileges and supported reports. Element
 * names come from the attributes, or from the property name where none is given.
 */
#nullable disable

namespace CalDAV.CalDAVContract {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class ItemState {
        
        /// <summary>
        /// The prop element is read into a CalDavItem, so which properties come back depends on
        /// that class's members.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("prop", typeof(CalDavItem))]
        public CalDavItem Value { get; set; }
        
        /// <summary>
        /// Holds the raw status line, for example "HTTP/1.1 404 Not Found" for properties the
        /// server lacks; the numeric code is not parsed out here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// This class and the next two, like several others here, have no members. When reading, an
    /// element mapped to one of them yields an empty instance whose text and children are dropped,
    /// so only whether the element was present survives.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class Tag {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class Href {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class ItemOwner {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class MultistatusResponsePropstatPropAcl {
        
        /// <summary>
        /// XmlElement on an array means the ace elements sit directly inside acl with no wrapper,
        /// one array entry per ace.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ace")]
        public multistatusResponsePropstatPropAclAce[] ace { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropAclAcePrincipal {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class MultistatusResponsePropstatPropCurrentuserprivilegeset {
        
        [System.Xml.Serialization.XmlElementAttribute("privilege")]
        public multistatusResponsePropstatPropCurrentuserprivilegesetPrivilege[] privilege { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class SupportedPrivilegeset {
        
        [System.Xml.Serialization.XmlElementAttribute("supported-privilege")]
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilege[] supportedprivilege { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegePrivilege {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegeSupportedprivilege {
        
        /// <summary>
        /// With no XmlElement attribute, the element name is the property name, privilege.
        /// </summary>
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegeSupportedprivilegePrivilege privilege { get; set; }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class SupportedReport {
        
        /// <summary>
        /// XmlArray with XmlArrayItem means one supported-report wrapper whose report children fill
        /// the array; for example, two report elements give two entries.
        /// </summary>
        [System.Xml.Serialization.XmlArrayAttribute("supported-report")]
        [System.Xml.Serialization.XmlArrayItemAttribute("report", IsNullable=false)]
        public multistatusResponsePropstatPropSupportedreportsetSupportedreportReport[] supportedreport { get; set; }
    }
}
