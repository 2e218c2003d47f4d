/*
 * Wraps a late-bound COM object in a remoting proxy typed as a .NET interface, turning each
 * interface call into a reflection InvokeMember call on the COM object. CreateProxy creates the
 * object from a ProgID and returns the transparent proxy. Property getters and setters, methods
 * and Dispose all go through Invoke, and returned interface values are wrapped in new proxies.
 * Every wrapped object, and any object given to TrackObject, is kept in a static table so
 * ReleaseAllTracked can release them together.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Proxies;

namespace ExcelExport
{
   internal class ComObjectProxy : RealProxy
   {
      /// <summary>
      /// The COM object that calls are forwarded to; set to null by Dispose.
      /// </summary>
      public object wrappedObject = null;
      public ComObjectProxy(object target, Type interfaceType) : base(interfaceType)
      {
         wrappedObject = target;
         ComObjectProxy.TrackObject(wrappedObject);
      }

      /// <summary>
      /// Static and shared by every proxy and by ComConnectionBase; each object is stored as its
      /// own key, so tracking it twice adds nothing.
      /// </summary>
      private static Dictionary<object, object> trackedObjects = new Dictionary<object, object>();

      /// <summary>
      /// When true, Dispose on a proxy and ComConnectionBase cleanup leave releasing to
      /// ReleaseAllTracked; when false they call ReleaseComObject straight away.
      /// </summary>
      public static bool comReleaseEnabled = true;

      public static void TrackObject(object comObject)
      {
         if (!trackedObjects.ContainsKey(comObject))
         {
            trackedObjects.Add(comObject, comObject);
         }
      }
      /// <summary>
      /// Works on a copy of the keys so the table is not changed while iterated. For each COM
      /// object it calls ReleaseComObject until the count reaches zero, fully detaching the runtime
      /// callable wrapper; an object that throws is skipped. Non-COM objects are just dropped, and
      /// afterwards the table starts empty.
      /// </summary>
      public static void ReleaseAllTracked()
      {
         List<object> objects = new List<object>(trackedObjects.Keys);
         for (int i = objects.Count - 1; i >= 0; i--)
         {
            object comObject = objects[i];
            try
            {
               if (System.Runtime.InteropServices.Marshal.IsComObject(comObject))
                  while (System.Runtime.InteropServices.Marshal.ReleaseComObject(comObject) > 0)
                  { ; }   // keep releasing until the object is finally released from the COM runtime callable wrapper
            }
            catch
            {
               continue;
            }
         }

         trackedObjects.Clear();
         trackedObjects = new Dictionary<object, object>();
      }

      private static object CreateComObject(string progId)
      {
         // Passing true makes an unregistered ProgID throw instead of returning null.
         System.Type comType = System.Type.GetTypeFromProgID(progId, true);
         object comObject = System.Activator.CreateInstance(comType);
         ComObjectProxy.TrackObject(comObject);

         return comObject;
      }

      public static System.IDisposable CreateProxy(string progId, Type interfaceType)
      {
         object comObject = ComObjectProxy.CreateComObject(progId);
         ComObjectProxy proxy = new ComObjectProxy(comObject, interfaceType);
         return proxy.GetTransparentProxy() as System.IDisposable;
      }

      /// <summary>
      /// Maps the intercepted call by method name: get_X and set_X become a property get or set of
      /// X with the input arguments, and any other name is invoked as a method with all arguments.
      /// Dispose only releases the wrapped object. Example: reading excel.Visible arrives as
      /// get_Visible and becomes InvokeMember("Visible", GetProperty). The result goes back in a
      /// ReturnMessage with no out arguments.
      /// </summary>
      public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
      {
         IMethodCallMessage call = msg as IMethodCallMessage;
         object result = null;
         MethodInfo method = call.MethodBase as MethodInfo;
         if (method.Name == "Dispose")
         {
            ReleaseWrappedObject();
         }
         else
         {
            Object target = wrappedObject;
            Type targetType = wrappedObject.GetType();
            if (method.Name.StartsWith("get_"))
            {
               String propertyName = method.Name.Substring(4);
               result = targetType.InvokeMember(propertyName, BindingFlags.GetProperty, null, target, call.InArgs);
            }
            else if (method.Name.StartsWith("set_"))
            {
               String propertyName = method.Name.Substring(4);
               result = targetType.InvokeMember(propertyName, BindingFlags.SetProperty, null, target, call.InArgs);
            }
            else
            {
               result = targetType.InvokeMember(method.Name, BindingFlags.InvokeMethod, null, target, call.Args);
            }
            // An interface-typed result gets its own proxy, whose constructor also tracks it.
            if (method.ReturnType.IsInterface && result != null)
            {
               ComObjectProxy proxy = new ComObjectProxy(result, method.ReturnType);
               result = proxy.GetTransparentProxy();
            }
            else if (method.ReturnType.IsEnum && result != null)
            {
               // map it to a type we can do something with now
               // Not sure if it's okay to be taking the COM 'int' value and making an enum value out of it,
               // so intercepting this case for now.
               result = Enum.ToObject(method.ReturnType, Convert.ToInt32(result));
            }
         }
         IMessage response = new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
         return response;
      }
      /// <summary>
      /// Returns early once the object is gone, so a second Dispose does nothing.
      /// </summary>
      private void ReleaseWrappedObject()
      {
		 if (wrappedObject == null)
		 {
			 return;
		 }
         if (!comReleaseEnabled)
         {
            try
            {
               System.Runtime.InteropServices.Marshal.ReleaseComObject(wrappedObject);
            }
            catch
            { }
         }
         wrappedObject = null;
      }
   }
}
