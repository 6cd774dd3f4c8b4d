/*
 * Runs registered cleanup callbacks when the application domain unloads or the process exits. The
 * static constructor builds the single instance kept in _ModuleUninitializer, and its private
 * constructor subscribes SingletonDomainUnload to both DomainUnload and ProcessExit. AddHandler
 * pushes each callback onto the inherited Stack, and SingletonDomainUnload walks that stack to
 * call them. Both methods hold the static lock object, so registering a callback and running the
 * callbacks never overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
	/// <summary>
	/// The handlers themselves are the stack's items, so enumeration returns the newest handler
	/// first.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		
		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// The lockTaken flag records whether the lock was actually taken, so the finally block
				// releases it only in that case.
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				// Preparing the delegate ahead of time lets it run inside the constrained region
				// of SingletonDomainUnload without JIT work during unload.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
		[SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}
		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
			System.AppDomain.CurrentDomain.DomainUnload += eventHandler;
			System.AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}
		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool lockTaken = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref lockTaken);
				System.Collections.IEnumerator enumerator = this.GetEnumerator();
				try
				{
					// A handler added last runs first. An exception from one handler skips the
					// handlers after it and leaves through the finally blocks, which still dispose
					// the enumerator and release the lock.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current).Invoke(source, arguments);
					}
				}
				finally
				{
					IDisposable disposable;
					if ((disposable = (enumerator as IDisposable)) != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		private static object @lock = new object();
		internal static ModuleUninitializer _ModuleUninitializer;
	}
}
