/*
 * Base class for Dapper data access through four stored procedures, whose names subclasses set,
 * plus a bulk insert into TableName. Each operation takes a fresh SqlConnection from Connection,
 * runs one call and disposes the connection, so no connection outlives a call. Create and Update
 * pass the object returned by Map as the procedure's parameters; reads and deletes pass only Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using System.Linq;
using System.Transactions;
using MiteNia.Common.Utilities;

namespace MiteNia.Common.Pattern
{
    public abstract class Repository<TModel, TKey> : IDisposable where TKey : struct
    {
        protected string TableName;
        protected string CreateSoredProcedure;
        protected string UpdateSoredProcedure;
        protected string SelectSoredProcedure;
        protected string DeleteSoredProcedure;

        private readonly string _connectionString;

        /// <summary>
        /// Each read returns a new, closed connection that the caller must dispose; Dapper opens it
        /// for the duration of each call.
        /// </summary>
        public IDbConnection Connection
        {
            get
            {
                return new SqlConnection(_connectionString);
            }
        }

        [Obsolete("Please pass connection string to constructor")]
        protected Repository()
        {
        }

        /// <summary>
        /// A null or empty string leaves _connectionString null.
        /// </summary>
        protected Repository(string connectionString) : this()
        {
            if (!string.IsNullOrEmpty(connectionString))
            {
                _connectionString = connectionString;
            }
        }

        /// <summary>
        /// Dapper turns the public properties of the returned object into named parameters, so an
        /// override can rename, add or drop parameters for the create and update procedures.
        /// </summary>
        public virtual object Map(TModel item){
            return item;
        }

        public virtual async Task<List<TModel>> GetAllAsync(TKey? Id = null)
        {
            using (IDbConnection db = Connection)
            {                
                // An omitted Id is sent as a null @Id parameter.
                var result = (await db.QueryAsync<TModel>(this.SelectSoredProcedure, new{ Id = Id}, commandType: CommandType.StoredProcedure)).ToList();
                db.Close();
                return result;
            }
        }

        public async Task<TModel> GetAsync(TKey Id)
        {
            using (IDbConnection db = Connection)
            {
                var result = (await db.QueryAsync<TModel>(this.SelectSoredProcedure, new { Id = Id }, commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        public async Task<TKey> CreateAsync(TModel model)
        {
            using (IDbConnection db = Connection)
            {
                // Reads the first column of the first row as the new key; with no row it returns
                // default(TKey), for example 0 for int.
                var result = (await db.QueryAsync<TKey>(this.CreateSoredProcedure, Map(model), commandType: CommandType.StoredProcedure)).FirstOrDefault();
                db.Close();
                return result;
            }
        }

        public async Task<TModel> UpdateAsync(TModel model)
        {
            using (IDbConnection db = Connection)
            {
                await db.ExecuteAsync(this.UpdateSoredProcedure, Map(model), commandType: CommandType.StoredProcedure);
                db.Close();

                // Returns the model passed in; values set by the procedure are not read back.
                return model;
            }
        }

        public async Task<bool> DeleteAsync(TKey Id)
        {
            // Async flow lets the ambient transaction follow the await, so the connection opened
            // inside enlists in it. Complete commits when the scope is disposed, and an exception
            // before it rolls back. The method returns true or throws.
            using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                using (IDbConnection db = Connection)
                {
                    await db.ExecuteAsync(this.DeleteSoredProcedure, new { Id = Id }, commandType: CommandType.StoredProcedure);
                    scope.Complete();
                    db.Close();
                }
            }
                        
            return true;
        }

        /// <summary>
        /// Same as above for tables keyed by Guid, whatever TKey is.
        /// </summary>
        public async Task<bool> DeleteAsync(Guid Id)
        {           
            using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                using (IDbConnection db = Connection)
                {
                    await db.ExecuteAsync(this.DeleteSoredProcedure, new { Id = Id }, commandType: CommandType.StoredProcedure);
                    scope.Complete();
                    db.Close();
                }
            }
              
            return true;
        }

        /// <summary>
        /// Writes the whole list into TableName in one bulk copy.
        /// </summary>
        public async Task DTBulkInsert(IEnumerable<TModel> list)
        {
            using (var db = (SqlConnection)Connection)
            {
                await db.BulkInsert(list, TableName);
            }
        }

        /// <summary>
        /// Nothing to release, since connections live only within each call.
        /// </summary>
        public void Dispose()
        {

        }
    }

    /// <summary>
    /// Repository of a table with int ids.
    /// </summary>
    public abstract class Repository<TModel> : Repository<TModel, int>
    {
        protected Repository(string connectionString) : base(connectionString)
        {
        }
    }
}
