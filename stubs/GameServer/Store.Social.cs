// Stand-in of the game's databases, the part the friend, ranking and guild servers share: the list of accounts,
// the look-up by the publisher's user key, and the social store (SocialStore).
using System.Collections.Generic;

namespace GameServer
{
	public partial class Store
	{
		SocialStore _social;

		public SocialStore Social
		{
			get
			{
				lock (_lock)
				{
					if (_social == null)
						_social = new SocialStore(this);
					return _social;
				}
			}
		}

		public List<Account> Accounts()
		{
			lock (_lock)
				return new List<Account>(_bySeq.Values);
		}

		public Account FindByUserKey(string userKey)
		{
			lock (_lock)
			{
				Account account;
				return userKey != null && _byUserKey.TryGetValue(userKey, out account) ? account : null;
			}
		}
	}
}
