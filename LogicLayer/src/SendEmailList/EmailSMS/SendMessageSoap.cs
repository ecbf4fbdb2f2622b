#pragma warning disable 1591

namespace SendEmailList.EmailSMS {
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://tempuri.org/", ConfigurationName="EmailSMS.SendMessageSoap")]
    public interface SendMessageSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendSmsAtOnce", ReplyAction="*")]
        SendSmsAtOnceResponse SendSmsAtOnce(SendSmsAtOnceRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SendSmsByTime", ReplyAction="*")]
        SendSmsByTimeResponse SendSmsByTime(SendSmsByTimeRequest request);
    }
}
#pragma warning restore 1591
