// Stand-in for the Kii cloud SDK (not the real SDK): ACLs of buckets, objects and topics. Entries are kept by the stand-in
// server and checked against the current user; only the owner may grant.

namespace KiiCorp.Cloud.Storage
{
	public enum ObjectAction { READ_EXISTING_OBJECT, WRITE_EXISTING_OBJECT }

	public enum BucketAction { CREATE_OBJECTS_IN_BUCKET, QUERY_OBJECTS_IN_BUCKET }

	public enum TopicAction { SUBSCRIBE_TO_TOPIC }

	public enum ACLOperation { GRANT }

	/// <summary>Who an ACL entry names.</summary>
	public interface KiiSubject
	{
		string SubjectId { get; }
	}

	/// <summary>Anyone, logged in or not.</summary>
	public class KiiAnonymousUser : KiiSubject
	{
		public static KiiAnonymousUser Get() { return new KiiAnonymousUser(); }

		public string SubjectId { get { return KiiServer.Anonymous; } }
	}

	public class KiiAnyAuthenticatedUser : KiiSubject
	{
		public static KiiAnyAuthenticatedUser Get() { return new KiiAnyAuthenticatedUser(); }

		public string SubjectId { get { return KiiServer.AnyAuthenticated; } }
	}

	public class KiiACL<T, U>
	{
		internal readonly U action;
		internal readonly System.Action<string, string> grant;

		/// <summary>grant(action, subject id) checks the owner and records the entry on the server.</summary>
		internal KiiACL(U action, System.Action<string, string> grant)
		{
			this.action = action;
			this.grant = grant;
		}

		public KiiACLEntry<T, U> Subject(KiiSubject subject) { return new KiiACLEntry<T, U>(this, subject); }
	}

	public class KiiACLEntry<T, U>
	{
		readonly KiiACL<T, U> acl;
		readonly KiiSubject subject;

		internal KiiACLEntry(KiiACL<T, U> acl, KiiSubject subject)
		{
			this.acl = acl;
			this.subject = subject;
		}

		public void Save(ACLOperation operation)
		{
			lock (KiiServer.Gate) acl.grant(acl.action.ToString(), subject.SubjectId);
		}
	}

	public class KiiObjectAcl : KiiACL<KiiObject, ObjectAction>
	{
		internal KiiObjectAcl(ObjectAction a, System.Action<string, string> grant) : base(a, grant) {}
	}

	public class KiiBucketAcl : KiiACL<KiiBucket, BucketAction>
	{
		internal KiiBucketAcl(BucketAction a, System.Action<string, string> grant) : base(a, grant) {}
	}

	public class KiiTopicAcl : KiiACL<KiiTopic, TopicAction>
	{
		internal KiiTopicAcl(TopicAction a, System.Action<string, string> grant) : base(a, grant) {}
	}
}
