/*
 * Models a user profile read from and written to JSON, with the culture kept in a BehaviorSubject.
 * Subscribers to UserCultureObservable receive the current culture at once and then each culture
 * later assigned through UserCulture. The JSON constructor takes a MandatorIdentity field as a
 * fallback for a null OrganizationDisplayName. The plain constructor rejects any null argument.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using NIRS_brineLix_App.Models.Culture;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.User
{
	public class User
	{
		[JsonProperty(nameof(UserIdentity))]
		public string UserIdentity { get; }
		
		[JsonProperty(nameof(Surname))]
		public string Surname { get; }
		
		[JsonProperty(nameof(Givenname))]
		public string Givenname { get; }

		/// <summary>
		/// Joins the two names with one space, so an empty Givenname gives a leading space.
		/// </summary>
		[JsonIgnore]
		public string Name => Givenname + " " + Surname;

		[JsonProperty(nameof(Email))]
		public string Email { get; }
		
		[JsonProperty(nameof(UserCulture))]
		public Culture.Culture UserCulture
		{
			get => _userCultureSubject.Value;
			// Every assignment is pushed to subscribers, even when it equals the current culture,
			// because the subject does not filter repeats.
			set => _userCultureSubject.OnNext(value);
		}

		private readonly BehaviorSubject<Culture.Culture> _userCultureSubject;
		[JsonIgnore]
		public IObservable<Culture.Culture> UserCultureObservable => _userCultureSubject.AsObservable();

		/// <summary>
		/// If both organizationDisplayName and mandatorIdentity are null, the chained constructor
		/// throws on the organization name.
		/// </summary>
		[JsonConstructor]
		public User(string userIdentity, string surname, string givenname, string email, Culture.Culture userCulture, string organizationDisplayName, [JsonProperty("MandatorIdentity")] string mandatorIdentity) :
			this(userIdentity, surname, givenname, email, userCulture, organizationDisplayName ?? mandatorIdentity)
		{
		}

		public User(string userIdentity, string surname, string givenname, string email, Culture.Culture userCulture, string organizationDisplayName)
		{
			Preconditions.ThrowIfNull(userIdentity, nameof(userIdentity));
			Preconditions.ThrowIfNull(surname, nameof(surname));
			Preconditions.ThrowIfNull(givenname, nameof(givenname));
			Preconditions.ThrowIfNull(email, nameof(email));
			Preconditions.ThrowIfNull(userCulture, nameof(userCulture));
			Preconditions.ThrowIfNull(organizationDisplayName, nameof(organizationDisplayName));

			UserIdentity = userIdentity;
			Surname = surname;
			Givenname = givenname;
			Email = email;
			// Seeding the subject with the initial culture makes Value readable right away and
			// gives new subscribers a first value.
			_userCultureSubject = new BehaviorSubject<Culture.Culture>(userCulture);
			OrganizationDisplayName = organizationDisplayName;
		}

		[JsonProperty(nameof(OrganizationDisplayName))]
		public string OrganizationDisplayName { get; }
	}
}
