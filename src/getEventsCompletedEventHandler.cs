using System.Web.Services;
using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void getEventsCompletedEventHandler(object sender, getEventsCompletedEventArgs e);
