// Stands in for the broker server's common broker base: remoting lifetime, the caller's session and the markers for members not served.
using System;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Security;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Base of every broker class. The brokers keep no state of their own (LocalBrokerFactory makes
    /// a new one per call); all records are in <see cref="Store"/>.
    /// </summary>
    public abstract class BrokerBase : MarshalByRefObject
    {
        /// <summary>
        /// Published singletons live as long as the host.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        private static readonly HashSet<string> _signedOut = new HashSet<string>();

        /// <summary>
        /// The caller's session from the remoting call context, as SecurityChecker keeps it; throws
        /// ContextNotSetException when the caller has not signed in, or has signed out.
        /// </summary>
        protected static SecurityChecker.SecuritySession Session()
        {
            SecurityChecker.SecuritySession session = SecurityChecker.SessionProvider.FetchSecuritySession();
            string token = Token();
            lock (_signedOut)
            {
                if (token != null && _signedOut.Contains(token))
                    throw new ContextNotSetException("The session has signed out.");
            }
            return session;
        }

        /// <summary>
        /// Ends the caller's session: the client keeps its copy of the token, so it is refused from
        /// now on.
        /// </summary>
        protected static void SignOut()
        {
            string token = Token();
            if (token != null)
            {
                lock (_signedOut)
                    _signedOut.Add(token);
            }
            SecurityChecker.Instance.UnsetUser();
        }

        private static string Token()
        {
            var provider = SecurityChecker.SessionProvider as RemotingSessionProvider;
            SecurityChecker.EncodedSecurityData token = provider == null ? null : provider.FetchEncodedSecuritySession().TokenKey;
            return token == null ? null : token.Data;
        }

        /// <summary>
        /// Marks a member that a line of the client calls and that the stand-in does not serve yet.
        /// </summary>
        protected static Exception NotYet()
        {
            return new NotSupportedException("The broker server stand-in does not serve this member yet.");
        }

        /// <summary>
        /// Marks a member that no line of the client calls; it stays unserved.
        /// </summary>
        protected static Exception Uncalled()
        {
            return new NotSupportedException("No caller of the client uses this member; the broker server stand-in does not serve it.");
        }

        protected static QueryServiceResponse Query(DataSet data)
        {
            return new QueryServiceResponse(data);
        }

        protected static QueryServiceResponse Query(params DataTable[] tables)
        {
            var data = new DataSet();
            foreach (DataTable table in tables)
                data.Tables.Add(table);
            return new QueryServiceResponse(data);
        }

        /// <summary>
        /// Saves the named tables of the DataSet (Store.Save) and answers the ids by key column:
        /// the new ones, else the id of the table's first row (a detail saved with no new record
        /// still answers its id).
        /// </summary>
        protected static UpdateServiceResponse Saved(DataSet data, params string[] tables)
        {
            IDictionary<string, int> ids = Store.Save(data, tables);
            foreach (string name in tables)
            {
                string key = Store.Key(name);
                DataTable table = data.Tables[name];
                if (key == null || ids.ContainsKey(key) || table == null || !table.Columns.Contains(key))
                    continue;
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[key] is int)
                    {
                        ids[key] = (int)row[key];
                        break;
                    }
                }
            }
            return new UpdateServiceResponse(ids);
        }

        /// <summary>
        /// Deletes the record (Store.Delete) and answers as the client reads it.
        /// </summary>
        protected static UpdateServiceResponse Deleted(string table, int id)
        {
            string refused = Store.Delete(table, id);
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }

        protected static QueryServiceResponse QueryRefused(string businessViolation)
        {
            return new QueryServiceResponse(null, businessViolation);
        }
    }
}
