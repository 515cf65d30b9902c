// Stand-in for the sproto runtime's protocol table: message markers to tags, tags to request and response types.
using System;
using System.Collections.Generic;

namespace Sproto {

	/// <summary>
	/// Base of a generated protocol class; the table is reached as Protocol.Instance.Protocol.
	/// </summary>
	public abstract class ProtocolBase {
		public ProtocolFunctionDictionary Protocol = new ProtocolFunctionDictionary();
	}

	public class ProtocolFunctionDictionary {
		Dictionary<Type, int> tags = new Dictionary<Type, int>();
		Dictionary<int, Func<SprotoTypeBase>> requests = new Dictionary<int, Func<SprotoTypeBase>>();
		Dictionary<int, Func<SprotoTypeBase>> responses = new Dictionary<int, Func<SprotoTypeBase>>();

		/// <summary>
		/// The tag of a marker type; throws for a marker not in the table.
		/// </summary>
		public int this[Type marker] {
			get { return tags[marker]; }
		}

		/// <summary>
		/// A message with no reply (a push).
		/// </summary>
		public void Set<M, Req>(int tag) where Req : SprotoTypeBase, new() {
			tags.Add(typeof(M), tag);
			requests.Add(tag, () => new Req());
		}

		public void Set<M, Req, Rsp>(int tag) where Req : SprotoTypeBase, new() where Rsp : SprotoTypeBase, new() {
			Set<M, Req>(tag);
			responses.Add(tag, () => new Rsp());
		}

		/// <summary>
		/// A new empty request of the tag, or null for an unknown tag.
		/// </summary>
		public SprotoTypeBase GenRequest(int tag){
			Func<SprotoTypeBase> gen;
			return requests.TryGetValue(tag, out gen) ? gen() : null;
		}

		/// <summary>
		/// A new empty response of the tag, or null when the tag has none.
		/// </summary>
		public SprotoTypeBase GenResponse(int tag){
			Func<SprotoTypeBase> gen;
			return responses.TryGetValue(tag, out gen) ? gen() : null;
		}
	}
}
