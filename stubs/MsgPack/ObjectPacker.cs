// Stand-in for the MsgPack plug-in's ObjectPacker, handing on to the MessagePack package: an object is a map keyed by its public field names.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options.WithResolver(
			CompositeResolver.Create(BuiltinResolver.Instance, DynamicGenericResolver.Instance, FieldMapResolver.Instance, ContractlessStandardResolver.Instance));

		public byte[] Pack(object o) { return MessagePackSerializer.Serialize(o == null ? typeof(object) : o.GetType(), o, Options); }
		public T Unpack<T>(byte[] buf) { return MessagePackSerializer.Deserialize<T>(buf, Options); }
		public object Unpack(Type type, byte[] buf) { return MessagePackSerializer.Deserialize(type, buf, Options); }
	}

	// The contractless shape kept to fields: a class or struct of the game is a map of its public instance fields (inherited ones too).
	sealed class FieldMapResolver : IFormatterResolver
	{
		public static readonly FieldMapResolver Instance = new FieldMapResolver();
		static readonly ConcurrentDictionary<Type, object> cache = new ConcurrentDictionary<Type, object>();

		public IMessagePackFormatter<T> GetFormatter<T>()
		{
			return (IMessagePackFormatter<T>)cache.GetOrAdd(typeof(T), t =>
				t.IsPrimitive || t.IsEnum || t.IsArray || t.IsInterface || t.IsAbstract || t == typeof(object) || t == typeof(string)
				|| (t.Namespace ?? "").StartsWith("System") || typeof(Delegate).IsAssignableFrom(t) ? null : new FieldMapFormatter<T>());
		}
	}

	sealed class FieldMapFormatter<T> : IMessagePackFormatter<T>
	{
		static readonly FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);

		public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
		{
			if (value == null) { writer.WriteNil(); return; }
			writer.WriteMapHeader(fields.Length);
			foreach (var f in fields) {
				writer.Write(f.Name);
				MessagePackSerializer.Serialize(f.FieldType, ref writer, f.GetValue(value), options);
			}
		}

		public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
		{
			if (reader.TryReadNil()) return default(T);
			options.Security.DepthStep(ref reader);
			var t = typeof(T);
			object o = t.IsValueType || t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			for (int i = 0, n = reader.ReadMapHeader(); i < n; i++) {
				string key = reader.ReadString();
				var f = Array.Find(fields, x => x.Name == key);
				if (f == null) { reader.Skip(); continue; }
				f.SetValue(o, MessagePackSerializer.Deserialize(f.FieldType, ref reader, options));
			}
			reader.Depth--;
			return (T)o;
		}
	}
}
