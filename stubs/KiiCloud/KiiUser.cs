// Stand-in for the Kii cloud SDK (not the real SDK): KiiUser. Accounts live on the stand-in server (KiiServer):
// register, log in by user name or e-mail, access tokens, password and e-mail changes, user lookups, the user's own
// buckets and topics. This server has e-mail verification switched off (an address counts as verified when set), and
// its mail (the new password of a reset) is written to $KII_DATA/mail/ADDRESS.txt.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JsonOrg;

namespace KiiCorp.Cloud.Storage
{
	public class KiiUser : KiiSubject
	{
		static KiiUser current;
		static string token;

		internal string id, name, email, displayname, country;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();

		public class Builder
		{
			readonly KiiUser user;

			internal Builder(KiiUser user) { this.user = user; }

			public Builder WithEmail(string email)
			{
				if (!IsValidEmail(email)) throw new ArgumentException("invalid e-mail: " + email);
				user.email = email;
				return this;
			}

			public KiiUser Build() { return user; }
		}

		public static Builder BuilderWithName(string name)
		{
			if (name == null || !Regex.IsMatch(name, @"^[A-Za-z0-9\-_\.]{3,64}$")) throw new ArgumentException("invalid user name: " + name);
			return new Builder(new KiiUser { name = name });
		}

		public static bool IsValidEmail(string email) { return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"); }

		public static bool IsValidDisplayName(string name) { return !string.IsNullOrEmpty(name) && name.Length <= 50; }

		static void CheckPassword(string password)
		{
			if (password == null || !Regex.IsMatch(password, @"^[\u0020-\u007E]{4,50}$")) throw new ArgumentException("invalid password");
		}

		public static KiiUser CurrentUser { get { return current; } }

		public static string AccessToken { get { return token; } }

		public string ID { get { return id; } }
		public string Username { get { return name; } }
		public string Email { get { return email; } }
		public bool EmailVerified { get { return email != null; } }
		/// <summary>
		/// Phone is always null in this stub, which keeps no phone numbers, so PhoneVerified is
		/// always false, and Disabled is always false too. The SDK's KiiUser returns the phone
		/// number set on the user and the account's real state.
		/// </summary>
		public string Phone { get { return null; } }
		public bool PhoneVerified { get { return false; } }
		public bool Disabled { get { return false; } }
		public string Displayname { get { return displayname; } set { displayname = value; } }
		public string Country { get { return country; } set { country = value; } }
		public Uri Uri { get { return id == null ? null : new Uri("kiicloud://users/" + id); } }
		string KiiSubject.SubjectId { get { return id; } }

		public object this[string key] {
			get { object v; return fields.TryGetValue(key, out v) ? PlainJson.Copy(v) : null; }
			set { fields[key] = PlainJson.From(value); }
		}

		public IEnumerable<string> Keys() { return new List<string>(fields.Keys); }
		public bool Has(string key) { return fields.ContainsKey(key); }
		public int GetInt(string key) { return (int)PlainJson.AsLong(Get(key)); }
		public long GetLong(string key) { return PlainJson.AsLong(Get(key)); }
		public double GetDouble(string key) { return PlainJson.AsDouble(Get(key)); }
		public string GetString(string key) { return PlainJson.AsString(Get(key)); }
		public bool GetBoolean(string key) { return PlainJson.AsBool(Get(key)); }
		public byte[] GetByteArray(string key) { return Convert.FromBase64String(GetString(key)); }

		object Get(string key)
		{
			object v;
			if (!fields.TryGetValue(key, out v)) throw new KeyNotFoundException(key);
			return v;
		}

		public KiiBucket Bucket(string name) { return new KiiBucket(Own(), name); }

		public KiiTopic Topic(string name) { return new KiiTopic(Own(), name); }

		public KiiPushSubscription PushSubscription { get { return new KiiPushSubscription(Own()); } }

		string Own()
		{
			if (id == null) throw new InvalidOperationException("the user is not registered");
			return id;
		}

		static KiiUser From(UserRec r)
		{
			var u = new KiiUser();
			u.Fill(r);
			return u;
		}

		void Fill(UserRec r)
		{
			id = r.Id;
			name = r.Name;
			email = r.Email;
			displayname = r.Displayname;
			country = r.Country;
			fields = (Dictionary<string, object>)PlainJson.Copy(r.Fields);
		}

		static KiiUser Start(UserRec r)
		{
			token = KiiServer.NewId() + KiiServer.NewId();
			KiiServer.Data.Tokens[token] = r.Id;
			KiiServer.SaveAccounts();
			current = From(r);
			return current;
		}

		/// <summary>Creates the account and logs it in.</summary>
		public void Register(string password)
		{
			lock (KiiServer.Gate) {
				if (id != null) throw new InvalidOperationException("already registered");
				CheckPassword(password);
				if (KiiServer.UserByName(name) != null) throw new ConflictException("USER_ALREADY_EXISTS");
				if (email != null && KiiServer.UserByEmail(email) != null) throw new ConflictException("USER_ALREADY_EXISTS");
				long now = KiiServer.Now();
				var r = new UserRec { Id = KiiServer.NewId(), Name = name, Password = KiiServer.Hash(password), Email = email,
					Displayname = displayname, Country = country, Created = now, Modified = now,
					Fields = (Dictionary<string, object>)PlainJson.Copy(fields) };
				KiiServer.Data.Users[r.Id] = r;
				id = r.Id;
				Start(r);
				current = this;
			}
		}

		/// <summary>Logs in by user name or e-mail; an unknown user or a wrong password is a BadRequestException.</summary>
		public static KiiUser LogIn(string identifier, string password)
		{
			lock (KiiServer.Gate) {
				UserRec r = KiiServer.UserByName(identifier) ?? KiiServer.UserByEmail(identifier);
				if (r == null || r.Password != KiiServer.Hash(password)) throw new BadRequestException("invalid_grant");
				return Start(r);
			}
		}

		public static KiiUser LoginWithToken(string accessToken)
		{
			lock (KiiServer.Gate) {
				string uid;
				UserRec r;
				if (accessToken == null || !KiiServer.Data.Tokens.TryGetValue(accessToken, out uid) || !KiiServer.Data.Users.TryGetValue(uid, out r))
					throw new UnauthorizedException("invalid access token");
				token = accessToken;
				current = From(r);
				return current;
			}
		}

		public static void LogOut()
		{
			current = null;
			token = null;
		}

		public static void ChangePassword(string newPassword, string oldPassword)
		{
			lock (KiiServer.Gate) {
				UserRec r = KiiServer.RequireLogin();
				if (r.Password != KiiServer.Hash(oldPassword)) throw new BadRequestException("WRONG_PASSWORD");
				CheckPassword(newPassword);
				r.Password = KiiServer.Hash(newPassword);
				KiiServer.SaveAccounts();
			}
		}

		/// <summary>Gives the account of that address a new password and mails it there.</summary>
		public static void ResetPassword(string email)
		{
			lock (KiiServer.Gate) {
				UserRec r = KiiServer.UserByEmail(email);
				if (r == null) throw new NotFoundException("USER_NOT_FOUND");
				string password = KiiServer.NewId().Substring(0, 10);
				r.Password = KiiServer.Hash(password);
				KiiServer.SaveAccounts();
				KiiServer.Mail(email, "Password reset for " + r.Name + ": your new password is " + password);
			}
		}

		public static void ChangeEmail(string email)
		{
			lock (KiiServer.Gate) {
				UserRec r = KiiServer.RequireLogin();
				if (!IsValidEmail(email)) throw new BadRequestException("INVALID_INPUT_DATA");
				UserRec other = KiiServer.UserByEmail(email);
				if (other != null && other != r) throw new ConflictException("USER_ALREADY_EXISTS");
				r.Email = email;
				r.Modified = KiiServer.Now();
				KiiServer.SaveAccounts();
				current.email = email;
			}
		}

		/// <summary>Verification is off on this server, so there is nothing to send again.</summary>
		public static void RequestResendEmailVerification()
		{
			lock (KiiServer.Gate) KiiServer.RequireLogin();
		}

		public static KiiUser FindUserByUserName(string name)
		{
			lock (KiiServer.Gate) {
				KiiServer.RequireLogin();
				UserRec r = KiiServer.UserByName(name);
				if (r == null) throw new NotFoundException("USER_NOT_FOUND");
				return From(r);
			}
		}

		/// <summary>The lookup is made now; the callback gets the user or the exception on the next frame.</summary>
		public static void FindUserByUserName(string name, Action<KiiUser, Exception> callback)
		{
			KiiUser user = null;
			Exception error = null;
			try { user = FindUserByUserName(name); } catch (Exception e) { error = e; }
			UnityEngine.EngineLoop.Post(() => callback(user, error));
		}

		public static KiiUser FindUserByEmail(string email)
		{
			lock (KiiServer.Gate) {
				KiiServer.RequireLogin();
				UserRec r = KiiServer.UserByEmail(email);
				if (r == null) throw new NotFoundException("USER_NOT_FOUND");
				return From(r);
			}
		}

		public static KiiPushInstallation PushInstallation(bool development) { return new KiiPushInstallation(development); }

		public void Refresh()
		{
			lock (KiiServer.Gate) {
				KiiServer.RequireLogin();
				UserRec r;
				if (!KiiServer.Data.Users.TryGetValue(Own(), out r)) throw new NotFoundException("USER_NOT_FOUND");
				Fill(r);
			}
		}

		/// <summary>Writes the display name, country and custom fields; only the logged-in user may update itself.</summary>
		public void Update()
		{
			lock (KiiServer.Gate) {
				UserRec r = KiiServer.RequireLogin();
				if (r.Id != Own()) throw new ForbiddenException("only the user may update itself");
				r.Displayname = displayname;
				r.Country = country;
				foreach (var e in fields) r.Fields[e.Key] = PlainJson.Copy(e.Value);
				r.Modified = KiiServer.Now();
				KiiServer.SaveAccounts();
			}
		}
	}
}
