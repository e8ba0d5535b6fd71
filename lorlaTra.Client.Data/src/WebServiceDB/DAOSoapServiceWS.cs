using System.CodeDom.Compiler;
using System.ComponentModel;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Data;

namespace lorlaTra.Client.Data.WebServiceDB {
    
    
    [GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class DBParamVO : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string nameField;
        
        private string valueField;
        
        private string dbTypeField;
        
        private System.Nullable<OracleDbType> oracleDbTypeField;
        
        private System.Nullable<ParameterDirection> parameterDirectionField;
        
        private int sizeField;
        
        [XmlElementAttribute(Order=0)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        [XmlElementAttribute(Order=1)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }

        [XmlElementAttribute(Order=2)]
        public string DbType {
            get {
                return this.dbTypeField;
            }
            set {
                this.dbTypeField = value;
                this.RaisePropertyChanged("DbType");
            }
        }
        
        [XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<OracleDbType> OracleDbType {
            get {
                return this.oracleDbTypeField;
            }
            set {
                this.oracleDbTypeField = value;
                this.RaisePropertyChanged("OracleDbType");
            }
        }
        
        [XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<ParameterDirection> ParameterDirection {
            get {
                return this.parameterDirectionField;
            }
            set {
                this.parameterDirectionField = value;
                this.RaisePropertyChanged("ParameterDirection");
            }
        }
        
        [XmlElementAttribute(Order=5)]
        public int Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
                this.RaisePropertyChanged("Size");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ExecuteQuery", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ExecuteQueryRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public DBProviderEnum provider;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string connectionString;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string commandText;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        [XmlArrayAttribute(IsNullable=true)]
        [XmlArrayItemAttribute("DBParam", IsNullable=false)]
        public DBParamVO[] DBParams;
        
        public ExecuteQueryRequest() {
        }
        
        public ExecuteQueryRequest(DBProviderEnum provider, string connectionString, string commandText, DBParamVO[] DBParams) {
            this.provider = provider;
            this.connectionString = connectionString;
            this.commandText = commandText;
            this.DBParams = DBParams;
        }
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ExecuteQueryResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ExecuteQueryResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Data.DataSet ExecuteQueryResult;
        
        public ExecuteQueryResponse() {
        }
        
        public ExecuteQueryResponse(System.Data.DataSet ExecuteQueryResult) {
            this.ExecuteQueryResult = ExecuteQueryResult;
        }
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ExecuteNonQuery", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ExecuteNonQueryRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public DBProviderEnum provider;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string connectionString;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string commandText;
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        [XmlArrayAttribute(IsNullable=true)]
        [XmlArrayItemAttribute("DBParam", IsNullable=false)]
        public DBParamVO[] DBParams;
        
        public ExecuteNonQueryRequest() {
        }
        
        public ExecuteNonQueryRequest(DBProviderEnum provider, string connectionString, string commandText, DBParamVO[] DBParams) {
            this.provider = provider;
            this.connectionString = connectionString;
            this.commandText = commandText;
            this.DBParams = DBParams;
        }
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [MessageContractAttribute(WrapperName="ExecuteNonQueryResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class ExecuteNonQueryResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public object ExecuteNonQueryResult;
        
        public ExecuteNonQueryResponse() {
        }
        
        public ExecuteNonQueryResponse(object ExecuteNonQueryResult) {
            this.ExecuteNonQueryResult = ExecuteNonQueryResult;
        }
    }

    [GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum DBProviderEnum {
        
        Firebird,
        
        SqlServer,
        
        OracleMS,
        
        Oracle,
        
        DB2,
        
        Informix,
        
        Oracle11,
        
        Postgresq2,
        
        MySql,
        
        Sqlite,
        
        OracleManaged,
        
        None,
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="WebServiceDB.DAOSoap")]
    public interface DAOSoap {
        
        [OperationContractAttribute(Action="http://tempuri.org/ExecuteQuery", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        ExecuteQueryResponse ExecuteQuery(ExecuteQueryRequest request);
        
        [OperationContractAttribute(Action="http://tempuri.org/ExecuteNonQuery", ReplyAction="*")]
        [XmlSerializerFormat(SupportFaults=true)]
        ExecuteNonQueryResponse ExecuteNonQuery(ExecuteNonQueryRequest request);
    }
    
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class DAOSoapClient : System.ServiceModel.ClientBase<DAOSoap>, DAOSoap {
        
        public DAOSoapClient() {
        }
        
        public DAOSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DAOSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DAOSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DAOSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ExecuteQueryResponse DAOSoap.ExecuteQuery(ExecuteQueryRequest request) {
            return base.Channel.ExecuteQuery(request);
        }
        
        public System.Data.DataSet ExecuteQuery(DBProviderEnum provider, string connectionString, string commandText, DBParamVO[] DBParams) {
            ExecuteQueryRequest inValue = new ExecuteQueryRequest();
            inValue.provider = provider;
            inValue.connectionString = connectionString;
            inValue.commandText = commandText;
            inValue.DBParams = DBParams;
            ExecuteQueryResponse retVal = ((DAOSoap)(this)).ExecuteQuery(inValue);
            return retVal.ExecuteQueryResult;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ExecuteNonQueryResponse DAOSoap.ExecuteNonQuery(ExecuteNonQueryRequest request) {
            return base.Channel.ExecuteNonQuery(request);
        }
        
        public object ExecuteNonQuery(DBProviderEnum provider, string connectionString, string commandText, DBParamVO[] DBParams) {
            ExecuteNonQueryRequest inValue = new ExecuteNonQueryRequest();
            inValue.provider = provider;
            inValue.connectionString = connectionString;
            inValue.commandText = commandText;
            inValue.DBParams = DBParams;
            ExecuteNonQueryResponse retVal = ((DAOSoap)(this)).ExecuteNonQuery(inValue);
            return retVal.ExecuteNonQueryResult;
        }
    }

    [GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum OracleDbType {
        
        BFile,
        
        Blob,
        
        Byte,
        
        Char,
        
        Clob,
        
        Date,
        
        Decimal,
        
        Double,
        
        Long,
        
        LongRaw,
        
        Int16,
        
        Int32,
        
        Int64,
        
        IntervalDS,
        
        IntervalYM,
        
        NClob,
        
        NChar,
        
        NVarchar2,
        
        Raw,
        
        RefCursor,
        
        Single,
        
        TimeStamp,
        
        TimeStampLTZ,
        
        TimeStampTZ,
        
        Varchar2,
        
        XmlType,
        
        BinaryDouble,
        
        BinaryFloat,
    }

    [GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ParameterDirection {
        
        Input,
        
        Output,
        
        InputOutput,
        
        ReturnValue,
    }


}
namespace lorlaTra.Client.Data.WSDB {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1064.2")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum DBProviderEnum {
        
        Firebird,
        
        SqlServer,
        
        OracleMS,
        
        Oracle,
        
        DB2,
        
        Informix,
        
        Oracle11,
        
        Postgresq2,
        
        MySql,
        
        Sqlite,
        
        OracleManaged,
        
        WebServiceDAO,
        
        None,
    }
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public delegate void ExecuteQueryCompletedEventHandler(object sender, ExecuteQueryCompletedEventArgs e);
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1038.0")]
    public delegate void ExecuteNonQueryCompletedEventHandler(object sender, ExecuteNonQueryCompletedEventArgs e);
}
