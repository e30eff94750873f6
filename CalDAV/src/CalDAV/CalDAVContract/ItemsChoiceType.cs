/*
 * Names the DAV property elements that an XmlSerializer choice field can hold, one member per
 * element. A member without XmlEnum is written under its own name. A member with a plain XmlEnum
 * value uses the hyphenated element name. A value of the form "namespace:name" marks an element
 * that belongs to another XML namespace. IncludeInSchema = false keeps the enum out of generated
 * schemas.
 */
using System.Xml.Serialization;

namespace CalDAV.CalDAVContract;

/// <remarks/>
[Serializable]
[XmlTypeAttribute(IncludeInSchema = false, Namespace = "DAV:")]
public enum ItemsChoiceType
{
    acl,

    [XmlEnumAttribute("current-user-privilege-set")]
    currentuserprivilegeset,

    displayname,

    getcontentlength,

    getcontenttype,

    getetag,

    owner,

    [XmlEnumAttribute("quota-available-bytes")]
    quotaavailablebytes,

    [XmlEnumAttribute("quota-used-bytes")]
    quotausedbytes,

    resourcetype,

    [XmlEnumAttribute("supported-privilege-set")]
    supportedprivilegeset,

    [XmlEnumAttribute("supported-report-set")]
    supportedreportset,

    /// <summary>
    /// These values use the serializer's "namespace:localname" form, which places the element in
    /// the given namespace and not in DAV:.
    /// </summary>
    [XmlEnumAttribute("http://calendarserver.org/ns/:calendar-availability")]
    calendaravailability,

    [XmlEnumAttribute("http://calendarserver.org/ns/:getctag")]
    getctag,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:calendar-data")]
    calendardata,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:calendar-description")]
    calendardescription,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:calendar-free-busy-set")]
    calendarfreebusyset,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:calendar-timezone")]
    calendartimezone,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:schedule-calendar-transp")]
    schedulecalendartransp,

    [XmlEnumAttribute("urn:ietf:params:xml:ns:caldav:schedule-default-calendar-URL")]
    scheduledefaultcalendarURL,
}
