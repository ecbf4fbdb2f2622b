namespace SendEmailList.EmailSMS {
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendSmsAtOnceRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendSmsAtOnce", Namespace="http://tempuri.org/", Order=0)]
        public SendEmailList.EmailSMS.SendSmsAtOnceRequestBody Body;
        
        public SendSmsAtOnceRequest() {
        }
        
        public SendSmsAtOnceRequest(SendEmailList.EmailSMS.SendSmsAtOnceRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <summary>
    ///SMS的请求消息Body
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendSmsAtOnceRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string InUserName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string InPassWord;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string InDstPhoneNumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string InSmsMsg;
        
        public SendSmsAtOnceRequestBody() {
        }
        
        public SendSmsAtOnceRequestBody(string InUserName, string InPassWord, string InDstPhoneNumber, string InSmsMsg) {
            this.InUserName = InUserName;
            this.InPassWord = InPassWord;
            this.InDstPhoneNumber = InDstPhoneNumber;
            this.InSmsMsg = InSmsMsg;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendSmsAtOnceResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendSmsAtOnceResponse", Namespace="http://tempuri.org/", Order=0)]
        public SendEmailList.EmailSMS.SendSmsAtOnceResponseBody Body;
        
        public SendSmsAtOnceResponse() {
        }
        
        public SendSmsAtOnceResponse(SendEmailList.EmailSMS.SendSmsAtOnceResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendSmsAtOnceResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string SendSmsAtOnceResult;
        
        public SendSmsAtOnceResponseBody() {
        }
        
        public SendSmsAtOnceResponseBody(string SendSmsAtOnceResult) {
            this.SendSmsAtOnceResult = SendSmsAtOnceResult;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendSmsByTimeRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendSmsByTime", Namespace="http://tempuri.org/", Order=0)]
        public SendEmailList.EmailSMS.SendSmsByTimeRequestBody Body;
        
        public SendSmsByTimeRequest() {
        }
        
        public SendSmsByTimeRequest(SendEmailList.EmailSMS.SendSmsByTimeRequestBody Body) {
            this.Body = Body;
        }
    }
    
    /// <summary>
    ///SMS的请求消息Body
    ///</summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendSmsByTimeRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string InUserName;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string InPassWord;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string InDstPhoneNumber;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string InSmsMsg;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string InSendTime;
        
        public SendSmsByTimeRequestBody() {
        }
        
        public SendSmsByTimeRequestBody(string InUserName, string InPassWord, string InDstPhoneNumber, string InSmsMsg, string InSendTime) {
            this.InUserName = InUserName;
            this.InPassWord = InPassWord;
            this.InDstPhoneNumber = InDstPhoneNumber;
            this.InSmsMsg = InSmsMsg;
            this.InSendTime = InSendTime;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class SendSmsByTimeResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SendSmsByTimeResponse", Namespace="http://tempuri.org/", Order=0)]
        public SendEmailList.EmailSMS.SendSmsByTimeResponseBody Body;
        
        public SendSmsByTimeResponse() {
        }
        
        public SendSmsByTimeResponse(SendEmailList.EmailSMS.SendSmsByTimeResponseBody Body) {
            this.Body = Body;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public partial class SendSmsByTimeResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string SendSmsByTimeResult;
        
        public SendSmsByTimeResponseBody() {
        }
        
        public SendSmsByTimeResponseBody(string SendSmsByTimeResult) {
            this.SendSmsByTimeResult = SendSmsByTimeResult;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class SendMessageSoapClient : System.ServiceModel.ClientBase<SendEmailList.EmailSMS.SendMessageSoap>, SendEmailList.EmailSMS.SendMessageSoap {
        
        public SendMessageSoapClient() {
        }
        
        public SendMessageSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SendMessageSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SendMessageSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SendMessageSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendEmailList.EmailSMS.SendSmsAtOnceResponse SendEmailList.EmailSMS.SendMessageSoap.SendSmsAtOnce(SendEmailList.EmailSMS.SendSmsAtOnceRequest request) {
            return base.Channel.SendSmsAtOnce(request);
        }
        
        public string SendSmsAtOnce(string InUserName, string InPassWord, string InDstPhoneNumber, string InSmsMsg) {
            SendEmailList.EmailSMS.SendSmsAtOnceRequest inValue = new SendEmailList.EmailSMS.SendSmsAtOnceRequest();
            inValue.Body = new SendEmailList.EmailSMS.SendSmsAtOnceRequestBody();
            inValue.Body.InUserName = InUserName;
            inValue.Body.InPassWord = InPassWord;
            inValue.Body.InDstPhoneNumber = InDstPhoneNumber;
            inValue.Body.InSmsMsg = InSmsMsg;
            SendEmailList.EmailSMS.SendSmsAtOnceResponse retVal = ((SendEmailList.EmailSMS.SendMessageSoap)(this)).SendSmsAtOnce(inValue);
            return retVal.Body.SendSmsAtOnceResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SendEmailList.EmailSMS.SendSmsByTimeResponse SendEmailList.EmailSMS.SendMessageSoap.SendSmsByTime(SendEmailList.EmailSMS.SendSmsByTimeRequest request) {
            return base.Channel.SendSmsByTime(request);
        }
        
        public string SendSmsByTime(string InUserName, string InPassWord, string InDstPhoneNumber, string InSmsMsg, string InSendTime) {
            SendEmailList.EmailSMS.SendSmsByTimeRequest inValue = new SendEmailList.EmailSMS.SendSmsByTimeRequest();
            inValue.Body = new SendEmailList.EmailSMS.SendSmsByTimeRequestBody();
            inValue.Body.InUserName = InUserName;
            inValue.Body.InPassWord = InPassWord;
            inValue.Body.InDstPhoneNumber = InDstPhoneNumber;
            inValue.Body.InSmsMsg = InSmsMsg;
            inValue.Body.InSendTime = InSendTime;
            SendEmailList.EmailSMS.SendSmsByTimeResponse retVal = ((SendEmailList.EmailSMS.SendMessageSoap)(this)).SendSmsByTime(inValue);
            return retVal.Body.SendSmsByTimeResult;
        }
    }
}

// BaseSet stands twice: the public LogicLayer.DAL.BaseSet of LogicLayer/src/DAL/BaseSet.cs is built.
#if SENDEMAILLIST_BASESET
namespace LogicLayer.DAL
{
    class BaseSet
    {
        internal static string PrimaryKey
        {
            get { return "PrimaryKey"; }
        }

        internal static string TableName
        {
            get { return "TableName"; }
        }

        internal static string ViewStatus
        {
            get { return "_View_Status"; }
        }

        internal static string NULL
        {
            get { return "@null"; }
        }
        internal static string DateTimeLongNull
        {
            get { return "1900-01-01 00:00:00"; }
        }
        internal static string DateShortNull
        {
            get { return "0001-1-1 0:00:00"; }
        }
        internal static string DateTimeShortNull
        {
            get { return "1900-1-1 0:00:00"; }
        }
    }
}
#endif
