using System;


/// <summary>
/// Wraps a ReaderWriterLock so that callers can release it with "using". Each acquisition must be
/// disposed exactly once, on the thread that acquired it, because ReaderWriterLock tracks ownership
/// per thread.
/// </summary>
public sealed class ReaderWriterGuard
{
    private System.Threading.ReaderWriterLock rwLock;
    private IDisposable writerRelease;
    private IDisposable readerRelease;

    public ReaderWriterGuard()
    {
        rwLock = new System.Threading.ReaderWriterLock();
        // One release object per lock kind is created here and returned for every acquisition.
        // This reuse works because the objects hold no state except the owner.
        writerRelease = new WriterLockRelease(this);
        readerRelease = new ReaderLockRelease(this);
    }

    /// <summary>
    /// Acquire the reader lock and returns a disposable to release it
    /// </summary>
    /// <returns>Disposable to release the reader lock</returns>
    public IDisposable AcquireReadLock()
    {
        // -1 means wait without a timeout, so this call blocks while a writer holds the lock.
        rwLock.AcquireReaderLock(-1);

        return readerRelease;
    }

    /// <summary>
    /// Acquire the writer lock and returns a disposable to release it
    /// </summary>
    /// <returns>Disposable to release the writer lock</returns>
    public IDisposable AcquireWriteLock()
    {
        // -1 means wait without a timeout. This call blocks until every reader and any other
        // writer has released the lock.
        rwLock.AcquireWriterLock(-1);

        return writerRelease;
    }

    private class LockGuardBase
    {
        ///<summary>
        //The ReaderWriterLock class
        ///</summary>
        protected ReaderWriterGuard owner;

        public LockGuardBase(ReaderWriterGuard guard)
        {
            owner = guard;
        }
    }

    //ReaderWriterLock disposable class. Used with the "using" constuct to automatically release the reader lock.
    private sealed class ReaderLockRelease : LockGuardBase, IDisposable
    {
        public ReaderLockRelease(ReaderWriterGuard guard)
            : base(guard)
        {
        }
        public void Dispose()
        {
            // ReaderWriterLock throws ApplicationException if this thread does not hold a reader
            // lock.
            owner.rwLock.ReleaseReaderLock();
        }
    }

    //ReaderWriterLock disposable class. Used with the "using" constuct to automatically release the writer lock.
    private sealed class WriterLockRelease : LockGuardBase, IDisposable
    {
        public WriterLockRelease(ReaderWriterGuard guard)
            : base(guard)
        {
        }
        public void Dispose()
        {
            owner.rwLock.ReleaseWriterLock();
        }
    }
}
