/*
 * Binds one database transaction to a DBContext for the length of a using block. The constructor
 * opens the connection if needed, begins a transaction and sets it on the context. Commit or
 * Rollback marks the transaction finished. Dispose clears the context's transaction, rolls back
 * anything unfinished, and closes the connection only if the constructor opened it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Linq;

namespace SpectDB
{
    public class ScopedTransaction : IDisposable
    {
        /// <summary>
        /// True when the connection was already open, so Dispose leaves a caller's open connection
        /// open.
        /// </summary>
        private bool _wasOpened;
        private DBContext _context;
        private DbTransaction _transaction;
        private bool _isFinished;
        private bool _disposed;

        public ScopedTransaction(DBContext context)
        {
            _context = context;

            // Only one scoped transaction may be active per context.
            if (context.Transaction != null)
            {
                throw new Exception("Transaction already exists");
            }

            if (context.Connection.State == ConnectionState.Open)
            {
                _wasOpened = true;
            }
            else
            {
                _wasOpened = false;
                context.Connection.Open();
            }

            _transaction = context.Connection.BeginTransaction();

            // Dispose resets this to null, which lets a later ScopedTransaction on the same
            // context start.
            context.Transaction = _transaction;
        }

        public void Commit()
        {
            _transaction.Commit();
            _isFinished = true;
        }

        public void Rollback()
        {
            _transaction.Rollback();
            _isFinished = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (_disposed)
                return;
            if (disposing)
            {
                if (_transaction != null)
                {
                    _context.Transaction = null;
                    // Leaving the using block without Commit or Rollback, for example through an
                    // exception, discards the work.
                    if (!_isFinished)
                    {
                        _transaction.Rollback();
                    }

                    _transaction.Dispose();
                    _transaction = null;
                }

                if (!_wasOpened)
                {
                    _context.Connection.Close();
                }
            }

            _disposed = true;
        }

    }
}
