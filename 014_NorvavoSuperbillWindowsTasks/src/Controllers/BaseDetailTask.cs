using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.Tasks;
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// BaseDetailTask class defines helper methods for dealing with the local validation of data elements
    /// The way it's used is to assemble all of the valdatable fields into the collection and specify the 
    /// DataSource, the name of the column, and the ValidationMessage shown to 
    /// the user when detailing the issue
    /// </summary>
    public class BaseDetailTask : BaseTaskController
    {
        #region Validation Functions
        /// <summary>
        /// Key for the general parameter that marks a detail task as editing rather than new.
        /// </summary>
        protected const string GeneralParameterEditing = "Editing";

        /// <summary>
        /// Picks the Edit or New help topic attribute in HelpTopicId.
        /// </summary>
        protected bool _editing = false;

        /// <summary>
        /// Validate the data object according to the validations passed to us
        /// </summary>
        /// <param name="errorMessages">Error Messages</param>
        /// <param name="validations">Validations</param>
        protected virtual bool ValidateData(List<String> errorMessages, params IDataValidation [] validations)
        {
            // Every check runs even after a failure, so the user sees all messages at once.
            foreach (var validation in validations)
            {
                foreach (var column in validation.ColumnChecks)
                {
                    if (false == column.Validate(validation))
                    {
                        errorMessages.Add(column.ValidationMessage);
                    }
                }
            }

            // Also false when errorMessages already held entries before the call, since only the
            // count is tested.
            if (errorMessages.Count > 0)
                return false;

            return true;
        }
        #endregion

        protected XmlDocument LoadDocumentFromResource(string name)
        {
            // Caller's assembly, not this one, so derived tasks in other assemblies find their own
            // resources.
            Assembly asm = Assembly.GetCallingAssembly();
            // Resource name is the runtime type's namespace plus ".Data." plus name; a missing
            // resource gives a null stream and fails on load.
            XmlTextReader t = new XmlTextReader(asm.GetManifestResourceStream(GetType().Namespace + ".Data." + name));
            XmlDocument v = new XmlDocument();
            v.Load(t);
            return v;
        }

        protected DataSet GetServerRecords(QueryServiceResponseDelegate function)
        {
            return ServerCallHelper.GetQueryData(function);
        }

        protected DataSet CreateServerRecord(CreateServiceResponseDelegate function)
        {
            return ServerCallHelper.GetCreateData(function);
        }

        protected void SaveServerRecord(UpdateServiceResponseDelegate function, UpdateActionDelegate successAction)
        {
            ServerCallHelper.SendUpdateData(function, successAction);
        }

        public override string HelpTopicId
        {
            get
            {
                string topic = String.Empty;

                // If we have not already custom-set a Help Topic ID...
                if (_helpTopidId.Length == 0)
                {
                    // Then we need to either get it from the Custom Attribute, or revert to the local default.
                    Attribute[] topics = Attribute.GetCustomAttributes(GetType(), typeof(Norvavo.Windows.Tasks.HelpTopicId));

                    foreach (Attribute attr in topics)
                    {
                        HelpTopicId id = (HelpTopicId)attr;

                        // The first attribute matching the current mode wins; attributes of other
                        // types are skipped.
                        if ((id.Type == HelpTopicIdType.Edit && _editing) ||
                            (id.Type == HelpTopicIdType.New && !_editing))
                        {
                            topic = id.TopicId;
                            break;
                        }
                    }

                    // No matching attribute falls back to the base topic rather than returning
                    // empty.
                    if (topic.Length == 0)
                        return base.HelpTopicId;
                }
                else
                {
                    // ... else we use the custom setting.
                    topic = _helpTopidId;
                }

                return topic;
            }
            set
            {
                // A non-empty value overrides the attributes; setting empty restores attribute
                // lookup.
                _helpTopidId = value;
            }
        }
		
        #region Embedded Classes
        /// <summary>
        /// DataValidation<T> class holds validations for a data source
        /// 
        /// </summary>
        public class DataValidation<T> : IDataValidation where T : class
        {
            private T _dataSource;

            public T Datasource { get { return _dataSource; } }

            private List<ColumnValidation> _columnChecks = new List<ColumnValidation>();

            /// <summary>
            /// Validations for the data object
            /// </summary>
            public List<ColumnValidation> ColumnChecks { get { return _columnChecks; } }

            public DataValidation (T dataSource)
            {
                _dataSource = dataSource;
            }

            public DataValidation(T dataSource, params ColumnValidation [] columns) : this(dataSource)
            {
                AddColumnChecks (columns);
            }

            public void AddColumnChecks (params ColumnValidation [] columns)
            {
                _columnChecks.AddRange(columns);
            }

            /// <summary>
            /// Get column value by column name for datarow and datarowview; other data sources throw exception
            /// </summary>
            /// <param name="column"></param>
            /// <returns></returns>
            public object GetColumnValue(string column)
            {
                    // Only DataRow and DataRowView sources can be read; any other T throws at
                    // validation time, not at construction.
                    if (Datasource is DataRow)
                        return (Datasource as DataRow)[column];
                    else if (Datasource is DataRowView)
                        return (Datasource as DataRowView)[column];
                    else 
                        throw new NotImplementedException("Only DataRow and DataRowView validation is supported");
            }

            /// <summary>
            /// Get default value. For class we assume it is a property and throw exception; for datarow and datarowview, it is column name from default value
            /// </summary>
            /// <param name="column">Column name or property name</param>
            /// <returns></returns>
            public object GetDefaultValue(string column)
            {
                // Default comes from the column definition, so a drop-down column with default 0
                // fails while still on 0.
                if (Datasource is DataRow)
                    return (Datasource as DataRow).Table.Columns [column].DefaultValue;
                else if (Datasource is DataRowView)
                    return (Datasource as DataRowView).Row.Table.Columns [column].DefaultValue;
                else
                    throw new NotImplementedException("Only DataRow and DataRowView validation is supported");
            }
        }

        /// <summary>
        /// The ColumnValidation class holds specific data for a column to be validated
        /// </summary>
        public abstract class ColumnValidation
        {
            protected string _column;
            protected string _validationMessage;

            /// <summary>
            /// The column name to validate
            /// </summary>
            public string Column { get { return _column; } set { _column = value; } }

            /// <summary>
            /// The message to be used to report validation error
            /// </summary>
            public string ValidationMessage { get { return _validationMessage; } set { _validationMessage = value; } }

            public ColumnValidation (string column, string validationMessage)
            {
                _column = column;
                _validationMessage = validationMessage;
            }

            /// <summary>
            /// The validate function can be overriden to implemented custom validation
            /// </summary>
            /// <param name="validation"></param>
            /// <returns></returns>
            public abstract bool Validate(IDataValidation validation);

        }

        /// <summary>
        /// Required-field check: fails on the column default, null, DBNull or empty string.
        /// </summary>
        public class DefaultValidation : ColumnValidation
        {
            public DefaultValidation (string column, string validationMessage) : base (column, validationMessage)
            {
            }

            /// <summary>
            /// Validation - check against default value, check against null and empy string
            /// </summary>
            /// <param name="validation"></param>
            /// <returns></returns>
            public override bool Validate(IDataValidation validation)
            {
                object v = validation.GetColumnValue(_column);

                // If the DataRow value equals the default value, then fail validation.
                // This is especially important for drop-downs where we register a null (empty) first choice by setting the default to 0.
                object defaultValue = validation.GetDefaultValue(_column);
                // Runs before the null check, so a null value throws here instead of failing;
                // DBNull passes this line when the default is DBNull and fails equally.
                if (v.Equals(defaultValue))
                    return false;

                if (DBNull.Value == v || v == null)
                    return false;

                if (v is String && String.Empty == (v as string))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Validate against the specific value
        /// </summary>
        /// <typeparam name="J"></typeparam>
        public class ValueValidation<J> : ColumnValidation
        {
            protected J _data;

            /// <summary>
            /// Data for value validation
            /// </summary>
            public J Data { get { return _data; } }

            public ValueValidation (string column, string validationMessage, J data) : base(column, validationMessage)
            {
                _data = data;
            }

            public override bool Validate(IDataValidation validation)
            {
                object v = validation.GetColumnValue(_column);

                // Requires the exact type J; a boxed int against ValueValidation<long> fails even
                // with equal numbers, and a null value throws.
                if (v.GetType() == typeof(J))
                {
                    if (v.Equals(_data))
                        return true;
                }

                return false;
            }
        }


        public interface IDataValidation
        {
            object GetDefaultValue (string column);

            object GetColumnValue(string column);

            List<ColumnValidation> ColumnChecks { get; }
        }

        #endregion 
    }
}
