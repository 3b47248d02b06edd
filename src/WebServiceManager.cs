using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services;

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[WebServiceBindingAttribute(Name = "TC15RacingWebServicePortBinding", Namespace = "http://ws.tc15.studio.example/")]
public class WebServiceManager : SoapHttpClientProtocol
{
    private System.Threading.SendOrPostCallback getDataOperationCompleted;

    private System.Threading.SendOrPostCallback setRecordOperationCompleted;

    private System.Threading.SendOrPostCallback setChallengeOperationCompleted;

    private System.Threading.SendOrPostCallback useCouponOperationCompleted;

    private System.Threading.SendOrPostCallback getEventsOperationCompleted;

    private System.Threading.SendOrPostCallback setEventTimeOperationCompleted;

    private System.Threading.SendOrPostCallback getEventTimesOperationCompleted;

    private System.Threading.SendOrPostCallback pingToServerOperationCompleted;

    private System.Threading.SendOrPostCallback getFilesToDownloadOperationCompleted;

    private System.Threading.SendOrPostCallback getTimeFriendsOperationCompleted;

    private System.Threading.SendOrPostCallback setDataOperationCompleted;

    public WebServiceManager()
    {
        string urlSetting = System.Configuration.ConfigurationSettings.AppSettings["WebServiceManager"];
        if ((urlSetting != null))
        {
            this.Url = urlSetting;
        }
        else
        {
            this.Url = "http://games.example:8080/tc15WS/TC15RacingWS";
        }
    }

    public event getDataCompletedEventHandler getDataCompleted;

    public event setRecordCompletedEventHandler setRecordCompleted;

    public event setChallengeCompletedEventHandler setChallengeCompleted;

    public event useCouponCompletedEventHandler useCouponCompleted;

    public event getEventsCompletedEventHandler getEventsCompleted;

    public event setEventTimeCompletedEventHandler setEventTimeCompleted;

    public event getEventTimesCompletedEventHandler getEventTimesCompleted;

    public event pingToServerCompletedEventHandler pingToServerCompleted;

    public event getFilesToDownloadCompletedEventHandler getFilesToDownloadCompleted;

    public event getTimeFriendsCompletedEventHandler getTimeFriendsCompleted;

    public event setDataCompletedEventHandler setDataCompleted;

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string getData([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long pilotID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool pilotIDSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string name, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string lastname, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string email, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string facebookID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int credits, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool creditsSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int golds, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool goldsSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long lastMessageID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool lastMessageIDSpecified)
    {
        object[] results = this.Invoke("getData", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    name,
                    lastname,
                    email,
                    facebookID,
                    credits,
                    creditsSpecified,
                    golds,
                    goldsSpecified,
                    lastMessageID,
                    lastMessageIDSpecified});
        return ((string)(results[0]));
    }

    public void getDataAsync(long pilotID, bool pilotIDSpecified, string name, string lastname, string email, string facebookID, int credits, bool creditsSpecified, int golds, bool goldsSpecified, long lastMessageID, bool lastMessageIDSpecified)
    {
        this.getDataAsync(pilotID, pilotIDSpecified, name, lastname, email, facebookID, credits, creditsSpecified, golds, goldsSpecified, lastMessageID, lastMessageIDSpecified, null);
    }

    public void getDataAsync(long pilotID, bool pilotIDSpecified, string name, string lastname, string email, string facebookID, int credits, bool creditsSpecified, int golds, bool goldsSpecified, long lastMessageID, bool lastMessageIDSpecified, object userState)
    {
        if ((this.getDataOperationCompleted == null))
        {
            this.getDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetDataOperationCompleted);
        }
        this.InvokeAsync("getData", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    name,
                    lastname,
                    email,
                    facebookID,
                    credits,
                    creditsSpecified,
                    golds,
                    goldsSpecified,
                    lastMessageID,
                    lastMessageIDSpecified}, this.getDataOperationCompleted, userState);
    }

    private void OngetDataOperationCompleted(object arg)
    {
        if ((this.getDataCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.getDataCompleted(this, new getDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string setRecord([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long id_circuit, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool id_circuitSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long id_pilot, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool id_pilotSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] double time_lap, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool time_lapSpecified)
    {
        object[] results = this.Invoke("setRecord", new object[] {
                    id_circuit,
                    id_circuitSpecified,
                    id_pilot,
                    id_pilotSpecified,
                    time_lap,
                    time_lapSpecified});
        return ((string)(results[0]));
    }

    public void setRecordAsync(long id_circuit, bool id_circuitSpecified, long id_pilot, bool id_pilotSpecified, double time_lap, bool time_lapSpecified)
    {
        this.setRecordAsync(id_circuit, id_circuitSpecified, id_pilot, id_pilotSpecified, time_lap, time_lapSpecified, null);
    }

    public void setRecordAsync(long id_circuit, bool id_circuitSpecified, long id_pilot, bool id_pilotSpecified, double time_lap, bool time_lapSpecified, object userState)
    {
        if ((this.setRecordOperationCompleted == null))
        {
            this.setRecordOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetRecordOperationCompleted);
        }
        this.InvokeAsync("setRecord", new object[] {
                    id_circuit,
                    id_circuitSpecified,
                    id_pilot,
                    id_pilotSpecified,
                    time_lap,
                    time_lapSpecified}, this.setRecordOperationCompleted, userState);
    }

    private void OnsetRecordOperationCompleted(object arg)
    {
        if ((this.setRecordCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.setRecordCompleted(this, new setRecordCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string setChallenge([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long number_challenge, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool number_challengeSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string id_facebook, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] double time_lap, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool time_lapSpecified)
    {
        object[] results = this.Invoke("setChallenge", new object[] {
                    number_challenge,
                    number_challengeSpecified,
                    id_facebook,
                    time_lap,
                    time_lapSpecified});
        return ((string)(results[0]));
    }

    public void setChallengeAsync(long number_challenge, bool number_challengeSpecified, string id_facebook, double time_lap, bool time_lapSpecified)
    {
        this.setChallengeAsync(number_challenge, number_challengeSpecified, id_facebook, time_lap, time_lapSpecified, null);
    }

    public void setChallengeAsync(long number_challenge, bool number_challengeSpecified, string id_facebook, double time_lap, bool time_lapSpecified, object userState)
    {
        if ((this.setChallengeOperationCompleted == null))
        {
            this.setChallengeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetChallengeOperationCompleted);
        }
        this.InvokeAsync("setChallenge", new object[] {
                    number_challenge,
                    number_challengeSpecified,
                    id_facebook,
                    time_lap,
                    time_lapSpecified}, this.setChallengeOperationCompleted, userState);
    }

    private void OnsetChallengeOperationCompleted(object arg)
    {
        if ((this.setChallengeCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.setChallengeCompleted(this, new setChallengeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string useCoupon([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long pilotID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool pilotIDSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string couponCode)
    {
        object[] results = this.Invoke("useCoupon", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    couponCode});
        return ((string)(results[0]));
    }

    public void useCouponAsync(long pilotID, bool pilotIDSpecified, string couponCode)
    {
        this.useCouponAsync(pilotID, pilotIDSpecified, couponCode, null);
    }

    public void useCouponAsync(long pilotID, bool pilotIDSpecified, string couponCode, object userState)
    {
        if ((this.useCouponOperationCompleted == null))
        {
            this.useCouponOperationCompleted = new System.Threading.SendOrPostCallback(this.OnuseCouponOperationCompleted);
        }
        this.InvokeAsync("useCoupon", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    couponCode}, this.useCouponOperationCompleted, userState);
    }

    private void OnuseCouponOperationCompleted(object arg)
    {
        if ((this.useCouponCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.useCouponCompleted(this, new useCouponCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string getEvents()
    {
        object[] results = this.Invoke("getEvents", new object[0]);
        return ((string)(results[0]));
    }

    public void getEventsAsync()
    {
        this.getEventsAsync(null);
    }

    public void getEventsAsync(object userState)
    {
        if ((this.getEventsOperationCompleted == null))
        {
            this.getEventsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEventsOperationCompleted);
        }
        this.InvokeAsync("getEvents", new object[0], this.getEventsOperationCompleted, userState);
    }

    private void OngetEventsOperationCompleted(object arg)
    {
        if ((this.getEventsCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.getEventsCompleted(this, new getEventsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string setEventTime([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long pilotID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool pilotIDSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long eventID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool eventIDSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] double time, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool timeSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int carID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool carIDSpecified)
    {
        object[] results = this.Invoke("setEventTime", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    eventID,
                    eventIDSpecified,
                    time,
                    timeSpecified,
                    carID,
                    carIDSpecified});
        return ((string)(results[0]));
    }

    public void setEventTimeAsync(long pilotID, bool pilotIDSpecified, long eventID, bool eventIDSpecified, double time, bool timeSpecified, int carID, bool carIDSpecified)
    {
        this.setEventTimeAsync(pilotID, pilotIDSpecified, eventID, eventIDSpecified, time, timeSpecified, carID, carIDSpecified, null);
    }

    public void setEventTimeAsync(long pilotID, bool pilotIDSpecified, long eventID, bool eventIDSpecified, double time, bool timeSpecified, int carID, bool carIDSpecified, object userState)
    {
        if ((this.setEventTimeOperationCompleted == null))
        {
            this.setEventTimeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetEventTimeOperationCompleted);
        }
        this.InvokeAsync("setEventTime", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    eventID,
                    eventIDSpecified,
                    time,
                    timeSpecified,
                    carID,
                    carIDSpecified}, this.setEventTimeOperationCompleted, userState);
    }

    private void OnsetEventTimeOperationCompleted(object arg)
    {
        if ((this.setEventTimeCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.setEventTimeCompleted(this, new setEventTimeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string getEventTimes([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long eventID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool eventIDSpecified)
    {
        object[] results = this.Invoke("getEventTimes", new object[] {
                    eventID,
                    eventIDSpecified});
        return ((string)(results[0]));
    }

    public void getEventTimesAsync(long eventID, bool eventIDSpecified)
    {
        this.getEventTimesAsync(eventID, eventIDSpecified, null);
    }

    public void getEventTimesAsync(long eventID, bool eventIDSpecified, object userState)
    {
        if ((this.getEventTimesOperationCompleted == null))
        {
            this.getEventTimesOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetEventTimesOperationCompleted);
        }
        this.InvokeAsync("getEventTimes", new object[] {
                    eventID,
                    eventIDSpecified}, this.getEventTimesOperationCompleted, userState);
    }

    private void OngetEventTimesOperationCompleted(object arg)
    {
        if ((this.getEventTimesCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.getEventTimesCompleted(this, new getEventTimesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string pingToServer()
    {
        object[] results = this.Invoke("pingToServer", new object[0]);
        return ((string)(results[0]));
    }

    public void pingToServerAsync()
    {
        this.pingToServerAsync(null);
    }

    public void pingToServerAsync(object userState)
    {
        if ((this.pingToServerOperationCompleted == null))
        {
            this.pingToServerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnpingToServerOperationCompleted);
        }
        this.InvokeAsync("pingToServer", new object[0], this.pingToServerOperationCompleted, userState);
    }

    private void OnpingToServerOperationCompleted(object arg)
    {
        if ((this.pingToServerCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.pingToServerCompleted(this, new pingToServerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string getFilesToDownload([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int typeOS, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool typeOSSpecified)
    {
        object[] results = this.Invoke("getFilesToDownload", new object[] {
                    typeOS,
                    typeOSSpecified});
        return ((string)(results[0]));
    }

    public void getFilesToDownloadAsync(int typeOS, bool typeOSSpecified)
    {
        this.getFilesToDownloadAsync(typeOS, typeOSSpecified, null);
    }

    public void getFilesToDownloadAsync(int typeOS, bool typeOSSpecified, object userState)
    {
        if ((this.getFilesToDownloadOperationCompleted == null))
        {
            this.getFilesToDownloadOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetFilesToDownloadOperationCompleted);
        }
        this.InvokeAsync("getFilesToDownload", new object[] {
                    typeOS,
                    typeOSSpecified}, this.getFilesToDownloadOperationCompleted, userState);
    }

    private void OngetFilesToDownloadOperationCompleted(object arg)
    {
        if ((this.getFilesToDownloadCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.getFilesToDownloadCompleted(this, new getFilesToDownloadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string getTimeFriends([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string friends_facebook_ids)
    {
        object[] results = this.Invoke("getTimeFriends", new object[] {
                    friends_facebook_ids});
        return ((string)(results[0]));
    }

    public void getTimeFriendsAsync(string friends_facebook_ids)
    {
        this.getTimeFriendsAsync(friends_facebook_ids, null);
    }

    public void getTimeFriendsAsync(string friends_facebook_ids, object userState)
    {
        if ((this.getTimeFriendsOperationCompleted == null))
        {
            this.getTimeFriendsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetTimeFriendsOperationCompleted);
        }
        this.InvokeAsync("getTimeFriends", new object[] {
                    friends_facebook_ids}, this.getTimeFriendsOperationCompleted, userState);
    }

    private void OngetTimeFriendsOperationCompleted(object arg)
    {
        if ((this.getTimeFriendsCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.getTimeFriendsCompleted(this, new getTimeFriendsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    [SoapDocumentMethodAttribute("", RequestNamespace = "http://ws.tc15.studio.example/", ResponseNamespace = "http://ws.tc15.studio.example/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
    [return: XmlElementAttribute("return", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string setData([XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] long pilotID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool pilotIDSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] string facebookID, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int credits, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool creditsSpecified, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] int golds, [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)] [XmlIgnoreAttribute] bool goldsSpecified)
    {
        object[] results = this.Invoke("setData", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    facebookID,
                    credits,
                    creditsSpecified,
                    golds,
                    goldsSpecified});
        return ((string)(results[0]));
    }

    public void setDataAsync(long pilotID, bool pilotIDSpecified, string facebookID, int credits, bool creditsSpecified, int golds, bool goldsSpecified)
    {
        this.setDataAsync(pilotID, pilotIDSpecified, facebookID, credits, creditsSpecified, golds, goldsSpecified, null);
    }

    public void setDataAsync(long pilotID, bool pilotIDSpecified, string facebookID, int credits, bool creditsSpecified, int golds, bool goldsSpecified, object userState)
    {
        if ((this.setDataOperationCompleted == null))
        {
            this.setDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsetDataOperationCompleted);
        }
        this.InvokeAsync("setData", new object[] {
                    pilotID,
                    pilotIDSpecified,
                    facebookID,
                    credits,
                    creditsSpecified,
                    golds,
                    goldsSpecified}, this.setDataOperationCompleted, userState);
    }

    private void OnsetDataOperationCompleted(object arg)
    {
        if ((this.setDataCompleted != null))
        {
            InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
            this.setDataCompleted(this, new setDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }

    public new void CancelAsync(object userState)
    {
        base.CancelAsync(userState);
    }

}
