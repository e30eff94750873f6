/*
 * Describes, for XmlSerializer, the shape of a WebDAV multistatus document and the CalDAV property
 * values that can appear in it. CalDavCalendar is the root: it maps to a multistatus element in
 * the DAV: namespace and holds one Item per response element, each with an href and a propstat.
 * The other classes map property payloads such as access control entries, privilege sets, resource
 * types and supported reports. Nested privilege trees use a separate class for each nesting level
 * rather than recursion. The classes hold no logic, so their attributes and property names alone
 * decide element names, namespaces and which elements are read or written.
 */
namespace CalDAV.CalDAVContract {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Root contract. The XmlType name stands in for the C# class name, so the document element is
    /// multistatus in the DAV: namespace whatever the class is called.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("multistatus", Namespace="DAV:")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="DAV:", IsNullable=false)]
    public class CalDavCalendar {
        
        /// <summary>
        /// XmlElement on an array means each response element is a direct, repeated child of the
        /// root, with no wrapper element around the list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("response")]
        public Item[] ItemList { get; set; }
    }

    /// <summary>
    /// One response entry. AnonymousType keeps the class from becoming a named schema type, so only
    /// the element names of its members matter to the XML.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class Item {
        
        /// <summary>
        /// The href text is kept as a plain string, with no URI parsing or validation.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("href")]
        public string Href { get; set; }
        
        /// <summary>
        /// Holds one propstat element, not a list of them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("propstat", typeof(ItemState))]
        public ItemState ItemState { get; set; }
    }

    /// <summary>
    /// Flat set of WebDAV and CalDAV property values. Properties in the DAV: namespace take it from
    /// the class, while the Namespace arguments put the other elements in the CalDAV or calendar
    /// server namespace. An element binds only when both its name and its namespace match.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class CalDavItem {
        
        /// <summary>
        /// The calendar-data element's text, an iCalendar body kept as an unparsed string.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("calendar-data", typeof(string), Namespace="urn:ietf:params:xml:ns:caldav")]
        public string CalendarData { get; set; }
        
        /// <summary>
        /// Reference-type properties like this are left out when null on writing and stay null when
        /// the element is absent on reading.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("acl", typeof(MultistatusResponsePropstatPropAcl))]
        public MultistatusResponsePropstatPropAcl Acl { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("current-user-privilege-set", typeof(MultistatusResponsePropstatPropCurrentuserprivilegeset))]
        public MultistatusResponsePropstatPropCurrentuserprivilegeset CurrentUserPrivilege { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("displayname", typeof(string))]
        public string DisplayName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("getcontentlength", typeof(ulong))]
        public object[] ContentLength { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("getcontenttype", typeof(string))]
        public string ContentType { get; set; }

        /// <summary>
        /// Entity tag of the resource, kept as raw text.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("getetag", typeof(string))]
        public string Tag { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("owner", typeof(ItemOwner))]
        public ItemOwner Owner { get; set; }
        
        /// <summary>
        /// Value-type properties such as the two quota counters have no null state, so the
        /// serializer writes them on every serialization, as 0 when never set, and leaves them at 0
        /// when the element is absent on reading.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("quota-available-bytes", typeof(ulong))]
        public ulong QuotaAvailableBytes { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("quota-used-bytes", typeof(ulong))]
        public ulong QuotaUsedBytes { get; set; }
     
        [System.Xml.Serialization.XmlElementAttribute("resourcetype", typeof(ResourceType))]
        public ResourceType ResourceType { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("supported-privilege-set", typeof(SupportedPrivilegeset))]
        public SupportedPrivilegeset SupportedPrivilegeset { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("supported-report-set", typeof(SupportedReport))]
        public SupportedReport SupportedReport { get; set; }
        
        /// <summary>
        /// This element and getctag sit in a third namespace, separate from DAV: and CalDAV.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("calendar-availability", typeof(string), Namespace="http://calendarserver.org/ns/")]
        public string CalendarAvailability { get; set; }
        
        /// <summary>
        /// Collection tag, a value that changes when the collection's contents change, kept as
        /// text.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("getctag", typeof(string), Namespace="http://calendarserver.org/ns/")]
        public string Ctag { get; set; }
        
        /// <summary>
        /// Typed as object, so the element's content is kept without conversion to a fixed type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("calendar-description", typeof(object), Namespace="urn:ietf:params:xml:ns:caldav")]
        public object CalendarDescription { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("calendar-free-busy-set", typeof(CalendarFreeBusy), Namespace="urn:ietf:params:xml:ns:caldav")]
        public CalendarFreeBusy CalendarFreeBusy { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("calendar-timezone", typeof(string), Namespace="urn:ietf:params:xml:ns:caldav")]
        public string CalendarTimezone { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("schedule-calendar-transp", typeof(CalendarTransp), Namespace="urn:ietf:params:xml:ns:caldav")]
        public CalendarTransp CalendarTransp { get; set; }
        [System.Xml.Serialization.XmlElementAttribute("schedule-default-calendar-URL", typeof(DefaultCalendarURL), Namespace="urn:ietf:params:xml:ns:caldav")]
        public DefaultCalendarURL DefaultCalendarURL { get; set; }
    }

    /// <summary>
    /// One access control entry: a principal and the privileges granted to it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropAclAce {
        
        private multistatusResponsePropstatPropAclAcePrivilege[] grantField;
        
        private multistatusResponsePropstatPropAclAcePrincipal principalField;
        
        /// <summary>
        /// With no attribute, the element name is the property name, principal, in the DAV:
        /// namespace of the class.
        /// </summary>
        public multistatusResponsePropstatPropAclAcePrincipal principal {
            get {
                return this.principalField;
            }
            set {
                this.principalField = value;
            }
        }
        
        /// <summary>
        /// XmlArrayItem makes grant a wrapper element whose privilege children fill the array.
        /// IsNullable=false means a null item is skipped instead of being written with xsi:nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("privilege", IsNullable=false)]
        public multistatusResponsePropstatPropAclAcePrivilege[] grant {
            get {
                return this.grantField;
            }
            set {
                this.grantField = value;
            }
        }
    }
    
    /// <summary>
    /// Privileges are empty marker elements. A non-null property means the element was present, and
    /// a null property is left out when writing.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropAclAcePrivilege {
        
        private object adminField;
        
        private object readField;
        
        private object writeField;
        
        public object admin {
            get {
                return this.adminField;
            }
            set {
                this.adminField = value;
            }
        }
        
        public object write {
            get {
                return this.writeField;
            }
            set {
                this.writeField = value;
            }
        }
        
        public object read {
            get {
                return this.readField;
            }
            set {
                this.readField = value;
            }
        }
    }
    
    /// <summary>
    /// Same marker-element shape as the access control entry privilege, used for the current user's
    /// privilege set.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropCurrentuserprivilegesetPrivilege {
        
        private object adminField;
        
        private object readField;
        
        private object writeField;
        
        public object admin {
            get {
                return this.adminField;
            }
            set {
                this.adminField = value;
            }
        }
        
        public object write {
            get {
                return this.writeField;
            }
            set {
                this.writeField = value;
            }
        }
        
        public object read {
            get {
                return this.readField;
            }
            set {
                this.readField = value;
            }
        }
    }
    
    /// <summary>
    /// Classifies a resource by marker elements: collection in DAV: and calendar in the CalDAV
    /// namespace. A calendar collection carries both.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class ResourceType {
        
        private object calendarField;

        private object collectionField;
        
        public object collection {
            get {
                return this.collectionField;
            }
            set {
                this.collectionField = value;
            }
        }
        
        /// <summary>
        /// The Namespace here overrides the class default, so a calendar element in DAV: would not
        /// bind to this property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Namespace="urn:ietf:params:xml:ns:caldav")]
        public object calendar {
            get {
                return this.calendarField;
            }
            set {
                this.calendarField = value;
            }
        }
    }
    
    /// <summary>
    /// Top level of the supported-privilege tree. Each nesting level is its own class, so the depth
    /// of the tree is fixed by the classes and not by recursion.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilege {
        
        private object abstractField;
        
        private multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegePrivilege privilegeField;
        
        private multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilege[] supportedprivilegeField;
        
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegePrivilege privilege {
            get {
                return this.privilegeField;
            }
            set {
                this.privilegeField = value;
            }
        }
        
        /// <summary>
        /// The @ escapes the C# keyword, so the element name is abstract. A non-null value means
        /// the marker was present.
        /// </summary>
        public object @abstract {
            get {
                return this.abstractField;
            }
            set {
                this.abstractField = value;
            }
        }
        
        /// <summary>
        /// Child supported-privilege elements repeat directly inside this one, with no wrapper, and
        /// fill the array in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("supported-privilege")]
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilege[] supportedprivilege {
            get {
                return this.supportedprivilegeField;
            }
            set {
                this.supportedprivilegeField = value;
            }
        }
    }
    
    /// <summary>
    /// Second level of the tree. Unlike the top level it has no abstract member, so an abstract
    /// element at this depth is not captured.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilege {
        
        private multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegePrivilege privilegeField;
        
        private multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegeSupportedprivilege[] supportedprivilegeField;
        
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegePrivilege privilege {
            get {
                return this.privilegeField;
            }
            set {
                this.privilegeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("supported-privilege")]
        public multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegeSupportedprivilege[] supportedprivilege {
            get {
                return this.supportedprivilegeField;
            }
            set {
                this.supportedprivilegeField = value;
            }
        }
    }
    
    /// <summary>
    /// Privilege markers for the second level: the same admin, read and write markers as the other
    /// privilege classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegePrivilege {
        
        private object adminField;
        
        private object readField;
        
        private object writeField;
        
        public object admin {
            get {
                return this.adminField;
            }
            set {
                this.adminField = value;
            }
        }
        
        public object write {
            get {
                return this.writeField;
            }
            set {
                this.writeField = value;
            }
        }
        
        public object read {
            get {
                return this.readField;
            }
            set {
                this.readField = value;
            }
        }
    }
    
    /// <summary>
    /// Finer-grained privilege markers. The hyphenated element names need explicit XmlElement names
    /// because C# identifiers cannot contain hyphens.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedprivilegesetSupportedprivilegeSupportedprivilegeSupportedprivilegePrivilege {
        
        private object readaclField;
        
        private object readcurrentuserprivilegesetField;
        
        private object writeaclField;
        
        private object writecontentField;
        
        private object writepropertiesField;
        
        [System.Xml.Serialization.XmlElementAttribute("write-acl")]
        public object writeacl {
            get {
                return this.writeaclField;
            }
            set {
                this.writeaclField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("read-acl")]
        public object readacl {
            get {
                return this.readaclField;
            }
            set {
                this.readaclField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("write-content")]
        public object writecontent {
            get {
                return this.writecontentField;
            }
            set {
                this.writecontentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("write-properties")]
        public object writeproperties {
            get {
                return this.writepropertiesField;
            }
            set {
                this.writepropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("read-current-user-privilege-set")]
        public object readcurrentuserprivilegeset {
            get {
                return this.readcurrentuserprivilegesetField;
            }
            set {
                this.readcurrentuserprivilegesetField = value;
            }
        }
    }
    
    /// <summary>
    /// Reports the resource supports, again as marker elements. The two CalDAV reports override the
    /// namespace, while principal-match stays in DAV:.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="DAV:")]
    public class multistatusResponsePropstatPropSupportedreportsetSupportedreportReport {
        
        private object calendarmultigetField;
        
        private object freebusyqueryField;
        
        private object principalmatchField;
        
        [System.Xml.Serialization.XmlElementAttribute("free-busy-query", Namespace="urn:ietf:params:xml:ns:caldav")]
        public object freebusyquery {
            get {
                return this.freebusyqueryField;
            }
            set {
                this.freebusyqueryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("calendar-multiget", Namespace="urn:ietf:params:xml:ns:caldav")]
        public object calendarmultiget {
            get {
                return this.calendarmultigetField;
            }
            set {
                this.calendarmultigetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("principal-match")]
        public object principalmatch {
            get {
                return this.principalmatchField;
            }
            set {
                this.principalmatchField = value;
            }
        }
    }
}
