using System;
using System.Collections.Generic;
namespace MIVEFEN.LitJson {
	/// <summary>
	/// Decorates a property or field to control serialization/deserialization behavior.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Field |
		AttributeTargets.Property)]
	public class JsonIgnore : Attribute {
		/// <summary>
		/// Gets the usage conditions.
		/// </summary>
		public JsonIgnoreWhen Usage { get; private set; }

		/// <summary>
		/// Not serialized or deserialized.
		/// </summary>
		public JsonIgnore() {
			// The default blocks both directions. JsonIgnoreWhen values combine as flags.
			this.Usage = JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing;
		}

		/// <summary>
		/// Specifies when to ignore.
		/// </summary>
		public JsonIgnore(JsonIgnoreWhen usage) {
			this.Usage = usage;
		}
	}

	/// <summary>
	/// Decorates class definition and excludes specified members from serialization/deserialization.
	/// If multiple instances are applied - their members are joined.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
	public class JsonIgnoreMember : Attribute {
		/// <summary>
		/// Gets the items to ignore.
		/// </summary>
		public HashSet<string> Members { get; private set; }

		/// <summary>
		/// Specified members are not serialized or deserialized.
		/// </summary>
		/// <remarks>Joined with other attributes.</remarks>
		public JsonIgnoreMember(params string[] members) : this((ICollection<string>)members) { }

		/// <summary>
		/// Specified members are not serialized or deserialized.
		/// </summary>
		/// <remarks>Joined with other attributes.</remarks>
		public JsonIgnoreMember(ICollection<string> members) {
			// The HashSet drops duplicate names. The params constructor casts to
			// ICollection<string> so that it chains to this constructor and not to itself.
			this.Members = new HashSet<string>(members);
		}
	}

	/// <summary>
	/// Decorates a property or field to be included in serialization/deserialization.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Field |
		AttributeTargets.Property)]
	public class JsonInclude : Attribute {
		/// <summary>
		/// Always included.
		/// </summary>
		public JsonInclude() { }
	}

	/// <summary>
	/// Decorates a property or field with aliases for serialization or deserialization.
	/// This lets multiple JSON strings to map to a single member.
	/// Produced JSON uses the primary property name, not an alias.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Field |
		AttributeTargets.Property)]
	public class JsonAlias : Attribute {
		/// <summary>
		/// Gets the list of aliases for deserialization.
		/// </summary>
		public string Alias { get; private set; }

		/// <summary>
		/// Gets a value indicating acceptance of the original property name for deserialization.
		/// </summary>
		public bool AcceptOriginal {get; private set;}

		/// <summary>
		/// Specifies what other Json names are acceptable for deserialization and if the original
		/// property name name is also acceptable.
		/// </summary>
		/// <param name="aliasName">The alias name.</param>
		/// <param name="acceptOriginalName">if set to <c>true</c> [accept original name].</param>
		public JsonAlias(string aliasName, bool acceptOriginalName = false) {
			// AttributeUsage leaves AllowMultiple false, so a member takes only one JsonAlias and
			// therefore one alias name.
			this.Alias = aliasName;
			this.AcceptOriginal = acceptOriginalName;
		}
	}
}
