// Stand-in of the game's databases, the lobby part: each account's newbie stamps (how many, when the next is due)
// and the publisher's image notices (one welcome notice to begin with), and the exception reports clients sent.
using System.Collections.Generic;

namespace GameServer
{
	public class NewbieStamp
	{
		public int Count;
		public long Due;
	}

	public class ImageNotice
	{
		public string Image, Small, Target;
	}

	public partial class Store
	{
		public readonly List<ImageNotice> ImageNotices = new List<ImageNotice>
		{
			new ImageNotice { Image = "/notice/welcome.png", Small = "/notice/welcome_small.png", Target = "" },
		};

		/// <summary>The clients' exception reports ("seq nick: log"), under Lock.</summary>
		public readonly List<string> ExceptionReports = new List<string>();

		readonly Dictionary<long, NewbieStamp> _stamps = new Dictionary<long, NewbieStamp>();

		/// <summary>The account's newbie stamps; the first is due from the start of the day the account is made.</summary>
		public NewbieStamp Stamp(Account a)
		{
			lock (_lock)
			{
				NewbieStamp s;
				if (!_stamps.TryGetValue(a.AccountSeq, out s))
					_stamps[a.AccountSeq] = s = new NewbieStamp { Due = new System.DateTime(a.CreateTime).Date.Ticks };
				return s;
			}
		}
	}
}
