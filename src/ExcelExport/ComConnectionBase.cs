/*
 * Manages one COM connection-point subscription and a per-key list of .NET event handlers, so that
 * calls arriving on this object as a COM event sink can be raised as ordinary events. Connect
 * advises the given connection point with this object and keeps the cookie. Disconnect or Dispose
 * unadvise it. They release the connection point at once only when
 * ComObjectProxy.comReleaseEnabled is false; otherwise it is left to
 * ComObjectProxy.ReleaseAllTracked. AddEventHandler stores handlers by key and RaiseEvent fires
 * them, where a string key may first be mapped to another key stored with SetNamedValue.
 * InterfaceMarkerAttribute finds a string marker on an interface or on an interface it inherits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace ExcelExport
{
   /// <summary>
   /// No class interface is generated for COM, so COM sees an instance only through the interfaces
   /// it implements.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   internal abstract class ComConnectionBase : IDisposable
   {
      /// <summary>
      /// Created on the first AddEventHandler call; holds one combined delegate per key.
      /// </summary>
      private EventHandlerList eventHandlers;
      /// <summary>
      /// Cookie returned by Advise; zero means not connected, which IsConnected and both unadvise
      /// paths rely on.
      /// </summary>
      private int connectionCookie;
      private IConnectionPoint activeConnectionPoint;
      private Hashtable namedValues;
      /// <summary>
      /// Weak, so this connection does not keep the object it reports as sender alive.
      /// </summary>
      private WeakReference senderReference;

      protected ComConnectionBase()
      {
      }

      public void Dispose()
      {
         this.ReleaseResources(true);
         GC.SuppressFinalize(this);
      }
      /// <summary>
      /// Dispose calls this with true. Managed fields are cleared only when disposing, but the
      /// connection point is unadvised and dropped in both cases, and the cookie is zeroed after
      /// Unadvise so IsConnected turns false.
      /// </summary>
      protected virtual void ReleaseResources(bool disposing)
      {
         if (disposing)
         {
            senderReference = null;
            namedValues = null;
            if (eventHandlers != null)
            {
               eventHandlers.Dispose();
               eventHandlers = null;
            }
         }
         if (activeConnectionPoint != null)
         {
            if (connectionCookie != 0)
            {
               activeConnectionPoint.Unadvise(connectionCookie);
               connectionCookie = 0;
            }
            // When comReleaseEnabled is true the reference is left to
            // ComObjectProxy.ReleaseAllTracked, where Connect registered it; exceptions from
            // ReleaseComObject are ignored.
            if (!ComObjectProxy.comReleaseEnabled)
            {
               try
               {
                  Marshal.ReleaseComObject(activeConnectionPoint);
               }
               catch
               { }
            }
            activeConnectionPoint = null;
         }
      }

      public Boolean IsConnected
      {
         get
         {
            return connectionCookie != 0;
         }
      }
      internal WeakReference SenderReference
      {
         get
         {
            return senderReference;
         }
         set
         {
            senderReference = value;
         }
      }

      /// <summary>
      /// Picks the object passed as sender to EventHandler delegates. It uses the live weak target,
      /// wrapped as its transparent proxy when that target is a ComObjectProxy so handlers receive
      /// the interface-typed object. It falls back to this instance when no reference is set, the
      /// reference has died or its target is null.
      /// </summary>
      protected object Sender
      {
         get
         {
            if (senderReference == null || !senderReference.IsAlive)
               return this;
            ComObjectProxy proxy = senderReference.Target as ComObjectProxy;
            if (proxy == null)
               return senderReference.Target == null ? this : senderReference.Target;
            return proxy.GetTransparentProxy();
         }
      }
      /// <summary>
      /// Both arguments are required; a handler added under a key that already has handlers is
      /// combined with them.
      /// </summary>
      internal void AddEventHandler(object key, System.Delegate value)
      {
         if (key == null)
            throw new ArgumentNullException("key");

         if (value == null)
            throw new ArgumentNullException("value");

         // The lock covers the lazy creation of the list together with the add.
         lock (this)
         {
            if (eventHandlers == null)
               eventHandlers = new EventHandlerList();
            eventHandlers.AddHandler(key, value);
         }
      }
      internal void RemoveEventHandler(object key, System.Delegate value)
      {
         if (key == null)
            throw new ArgumentNullException("key");
         if (value == null)
            throw new ArgumentNullException("value");

         lock (this)
         {
            // No handler was ever added, so there is nothing to remove.
            if (eventHandlers == null)
               return;
            eventHandlers.RemoveHandler(key, value);
         }
      }
      /// <summary>
      /// Invokes the combined handler for key, and does nothing when no handlers exist or none
      /// match. A string key is first swapped for the value SetNamedValue stored under that name,
      /// so handlers kept under an object key can be raised by name. With no args, an EventHandler
      /// receives (Sender, EventArgs.Empty); other delegates get args as given. DynamicInvoke wraps
      /// handler exceptions in TargetInvocationException.
      /// </summary>
      protected void RaiseEvent(object key, params object[] args)
      {
         if (key == null)
            throw new ArgumentNullException("key");

         if (eventHandlers == null)
            return;

         if (key is String)
            key = this.ResolveEventKey((String)key);

         System.Delegate handler = eventHandlers[key];
         if (handler != null)
         {
            if (handler is EventHandler && (args == null || args.Length == 0))
            {
               args = new Object[]{this.Sender, EventArgs.Empty};
            }
            handler.DynamicInvoke(args);
         }
      }
      /// <summary>
      /// Returns the mapped key, or the name itself when no mapping exists.
      /// </summary>
      private object ResolveEventKey(string name)
      {
         if (namedValues == null || !namedValues.ContainsKey(name))
            return name;
         return namedValues[name];
      }
      internal void SetNamedValue(string name, object value)
      {
         if (namedValues == null)
         {
            // Wrapped with Hashtable.Synchronized so writes go through the table's own lock.
            namedValues = Hashtable.Synchronized(new Hashtable());
         }
         namedValues[name] = value;
      }
      /// <summary>
      /// Advises the connection point with this object as the sink. Only the first call made while
      /// unconnected takes effect; later calls, even with another connection point, are ignored
      /// until Disconnect clears the cookie. The point is registered with ComObjectProxy so
      /// ReleaseAllTracked can release it.
      /// </summary>
      internal void Connect(IConnectionPoint connectionPoint)
      {
         if (connectionPoint == null)
            throw new ArgumentNullException("connectionPoint");
         int cookie;
         if (connectionCookie == 0)
         {
            connectionPoint.Advise(this, out cookie);
            connectionCookie = cookie;
            activeConnectionPoint = connectionPoint;
            ComObjectProxy.TrackObject(activeConnectionPoint);
         }
      }
      /// <summary>
      /// Same unadvise and release steps as ReleaseResources, plus dropping the sender reference.
      /// Handlers and named values stay, so Connect may be called again.
      /// </summary>
      internal void Disconnect()
      {
         if (activeConnectionPoint != null)
         {
            if (connectionCookie != 0)
            {
               activeConnectionPoint.Unadvise(connectionCookie);
               connectionCookie = 0;
            }
            if (!ComObjectProxy.comReleaseEnabled)
               try
               {
                  Marshal.ReleaseComObject(activeConnectionPoint);
               }
               catch
               { }
            activeConnectionPoint = null;
         }
         senderReference = null;
      }
   }

   [AttributeUsage(AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
   internal sealed class InterfaceMarkerAttribute : Attribute
   {
      private string _value;

      public InterfaceMarkerAttribute(string value) { _value = value; }

      /// <summary>
      /// Looks first on the interface itself, then on each interface it inherits in GetInterfaces
      /// order. Returns the first marker found, or null when none of them has one.
      /// </summary>
      public static InterfaceMarkerAttribute FindAttribute(System.Type interfaceType)
      {
         if (null == interfaceType)
            throw new ArgumentNullException("interfaceType");

         System.Type attributeType = typeof(InterfaceMarkerAttribute);
         System.Object[] attributes = interfaceType.GetCustomAttributes(attributeType, false);
         if (attributes == null || attributes.Length == 0)
         {
            System.Type[] baseInterfaces = interfaceType.GetInterfaces();
            for (int i = 0; i < baseInterfaces.Length; i++)
            {
               interfaceType = baseInterfaces[i];
               attributes = interfaceType.GetCustomAttributes(attributeType, false);
               if (attributes != null && attributes.Length != 0)
               {
                  break;
               }
            }
         }
         if (attributes == null || attributes.Length == 0)
            return null;

         return (InterfaceMarkerAttribute)attributes[0];
      }

      public String Value { get { return _value; } }
   }
}
