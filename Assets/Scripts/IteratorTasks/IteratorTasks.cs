/*
 * Provides a cooperative cancellation pair: a CancellationTokenSource owns the flag, an optional
 * reason and a callback list, and hands out CancellationToken values that read that state. Code
 * holding a token polls IsCancellationRequested, registers callbacks or calls
 * ThrowIfCancellationRequested, while the source's Cancel sets the flag and runs the callbacks.
 */
using System;

namespace IteratorTasks
{
    /// <summary>
    /// キャンセルトークン
    /// </summary>
	public struct CancellationToken
	{
		/// <summary>
		/// Null for None or default tokens, so they never report cancellation and Register ignores
		/// callbacks.
		/// </summary>
		private CancellationTokenSource _source;

		/// <summary>
		/// キャンセルされないトークン 
		/// </summary>
		public static CancellationToken None = new CancellationToken();

		internal CancellationToken(CancellationTokenSource source)
		{
			_source = source;
		}
		
        /// <summary>
        /// キャンセルリクエストフラッグ
        /// </summary>
		public bool IsCancellationRequested
		{
			get
			{
				if (_source == null) return false;
				return _source.IsCancellationRequested;
			}
		}
		
        /// <summary>
        /// CancellationTokenSourceで設定されたキャンセルコールバック
        /// </summary>
		public void Register(Action onCanceled)
		{
			if (_source != null)
			{
				_source.Canceled += onCanceled;
			}
		}

        /// <summary>
        /// IsCancellationRequested==trueであればExceptionをスローする
        /// </summary>
		public void ThrowIfCancellationRequested()
		{
			if (IsCancellationRequested)
			{
				var exception = _source.CancelReason != null ? _source.CancelReason : new TaskCanceledException();
				throw exception;
			}
		}
	}

    /// <summary>
    /// キャンセルトークンソース
    /// </summary>
	public class CancellationTokenSource
	{
        /// <summary>
        /// キャンセルコールバック
        /// </summary>
		internal event Action Canceled;

		private Exception _cancelReason;

	    public CancellationTokenSource()
	    {
	        Token = new CancellationToken(this);
	    }

        /// <summary>
        /// キャンセルトークン
        /// </summary>
	    public CancellationToken Token { get; private set; }

        /// <summary>
        /// キャンセルリクエストフラッグ
        /// </summary>
	    public bool IsCancellationRequested { get; private set; }

        /// <summary>
        /// キャンセルリクエスト送信
        /// </summary>
		public void Cancel()
		{
			// Handlers are read before the flag is set and run synchronously; ones registered
			// after Cancel are never called, and each further Cancel runs the list again.
			var tmp = Canceled;
			this.IsCancellationRequested = true;

			if (tmp != null) 
			{
				tmp (); 
			}
		}

        /// <summary>
        /// キャンセル理由を指定してキャンセルリクエスト送信
        /// </summary>
		public void Cancel(Exception cancelReason)
		{
			// Stored before Cancel so ThrowIfCancellationRequested throws this exception instead
			// of a new TaskCanceledException.
			this._cancelReason = cancelReason;

			Cancel();
		}

		internal Exception CancelReason
		{
			get { return _cancelReason; }
		}
	}
}
