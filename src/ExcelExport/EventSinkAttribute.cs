/*
 * An attribute placed on an interface that names the type receiving its events and the GUID of its
 * events interface. Each constructor accepts both parts either as a Type or as a string. Type
 * names are resolved with Type.GetType, which yields null when no type is found. GUIDs come from
 * parsing a string or from the GuidAttribute on an interface, and they fall back to Guid.Empty
 * whenever that fails.
 */
using System;
using System.Runtime.InteropServices;

namespace ExcelExport
{
	[AttributeUsage(AttributeTargets.Interface, Inherited=false, AllowMultiple=false)]
	internal sealed class EventSinkAttribute : Attribute
	{
		private Type _eventSinkType;
		private Guid _eventsGuid;

		public EventSinkAttribute(Type eventSinkType, Guid eventsGuid)
		{
			_eventSinkType = eventSinkType;
			_eventsGuid = eventsGuid;
		}

		public EventSinkAttribute(Type eventSinkType, string eventsGuid)
		{
			_eventSinkType = eventSinkType;
			_eventsGuid = GetGuidFromString(eventsGuid);
		}

		public EventSinkAttribute(string eventSinkType, Guid eventsGuid)
		{
			// When the name can't be resolved, EventSinkType is left null instead of throwing.
			_eventSinkType = Type.GetType(eventSinkType);
			_eventsGuid = eventsGuid;
		}

		public EventSinkAttribute(string eventSinkType, string eventsGuid)
		{
			_eventSinkType = Type.GetType(eventSinkType);
			_eventsGuid = GetGuidFromString(eventsGuid);
		}

		public EventSinkAttribute(Type eventSinkType, Type eventsInterface)
		{
			_eventSinkType = eventSinkType;
			_eventsGuid = GetGuidFromType(eventsInterface);
		}

		public EventSinkAttribute(string eventSinkType, Type eventsInterface)
		{
			_eventSinkType = Type.GetType(eventSinkType);
			_eventsGuid = GetGuidFromType(eventsInterface);
		}

		/// <summary>
		/// The interface's own attribute is checked first; after that, inherited interfaces are
		/// searched in the order GetInterfaces returns, and the first one that carries the
		/// attribute wins. Returns null when none has it.
		/// </summary>
		public static EventSinkAttribute GetFromInterface(Type interfaceType)
		{
			if (interfaceType == null) {
				throw new ArgumentNullException("interfaceType");
			}
			Type attributeType = typeof(EventSinkAttribute);
			object[] attributes = interfaceType.GetCustomAttributes(attributeType, false);
			if (attributes == null || attributes.Length == 0) {
				foreach (Type baseInterface in interfaceType.GetInterfaces()) {
					attributes = baseInterface.GetCustomAttributes(attributeType, false);
					if (attributes != null && attributes.Length != 0) {
						break;
					}
				}
			}
			if (attributes == null || attributes.Length == 0) {
				return null;
			}
			return (EventSinkAttribute)attributes[0];
		}

		private static Guid GetGuidFromType(Type interfaceType)
		{
			// A class or struct yields Guid.Empty even if it carries a GuidAttribute.
			if (interfaceType == null || !interfaceType.IsInterface) {
				return Guid.Empty;
			}
			object[] attributes = interfaceType.GetCustomAttributes(typeof(GuidAttribute), false);
			if (attributes == null || attributes.Length == 0) {
				return Guid.Empty;
			}
			GuidAttribute guidAttribute = (GuidAttribute)attributes[0];
			if (guidAttribute == null || guidAttribute.Value == null || guidAttribute.Value.Length == 0) {
				return Guid.Empty;
			}
			try {
				return new Guid(guidAttribute.Value);
			} catch (FormatException) {
				return Guid.Empty;
			}
		}

		/// <summary>
		/// The string is first parsed as a GUID. If parsing fails, it is treated as a type name and
		/// that interface's GuidAttribute is used, so both GUID text and an interface name are
		/// accepted.
		/// </summary>
		private static Guid GetGuidFromString(string value)
		{
			if (value == null || value.Length == 0) {
				return Guid.Empty;
			}
			try {
				return new Guid(value);
			} catch (FormatException) {
			}
			Type type = Type.GetType(value);
			if (type != null) {
				return GetGuidFromType(type);
			}
			return Guid.Empty;
		}

		public Type EventSinkType {
			get {
				return _eventSinkType;
			}
		}

		public Guid EventsGuid {
			get {
				return _eventsGuid;
			}
		}

	}
}
