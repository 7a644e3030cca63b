/*
 * Models the monitored network as groups of endpoints, kept in XML with the parent back-references
 * excluded. Each NetworkEndpoint pings its hostname in an endless loop: Ping sends asynchronously,
 * and the completion handler records the reply, updates the statistics and the chart points, waits
 * 1 s and calls Ping again. The collection handlers set parent links on add and dispose children
 * on remove, and Dispose cascades from Network to groups to endpoints, which ends their loops.
 * Static events on NetworkEndpoint report every reply and every online/offline change.
 */
using Garvotix;
using Garvotix.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace NetStruct.Ping
{
	public class Network : XmlSerializable, IDisposable
	{
		/// <summary>
		/// Only the list made in the constructor has the change handler attached; a list assigned
		/// through the setter gets no handler from this class.
		/// </summary>
		public ObservableList<NetworkGroup> Groups { get; set; }

		/// <summary>
		/// Recomputed on every enumeration across all groups. NetworkGroup raises a change for it
		/// whenever its endpoints change, and Network whenever its groups change.
		/// </summary>
		public IEnumerable<NetworkEndpoint> Endpoints { get { return Groups.SelectMany(g => g.Endpoints); } }

		public string ImagePath { get; set; }

		public Network()
		{
			Groups = new ObservableList<NetworkGroup>();
			Groups.CollectionChanged += Groups_CollectionChanged;
		}

		private void Groups_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				// Sets the back-reference, so the group's endpoint changes can raise Endpoints on
				// this network.
				e.NewItems.OfType<NetworkGroup>().ToList().ForEach(ng => ng.Network = this);
			}
			else if(e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				// Disposing a removed group ends the ping loops of all its endpoints.
				e.OldItems.OfType<NetworkGroup>().ToList().ForEach(ng => ng.Dispose());
			}
			// Raised for every change action, not only for add and remove.
			RaisePropertyChanged(nameof(Endpoints));
		}

		public void Dispose()
		{
			// Groups are disposed but stay in the list.
			Groups.ToList().ForEach(g => g.Dispose());
		}
	}

	[Serializable]
	public class NetworkEndpoint : ObservableObject, IDisposable
	{
		/// <summary>
		/// Static, so it fires for every endpoint; it is raised only when IsOnline actually changes
		/// value.
		/// </summary>
		public static event Action<NetworkEndpoint> PingStateChanged;

		/// <summary>
		/// Raised after each completed ping, once the statistics and IsOnline are updated.
		/// </summary>
		public static event Action<NetworkEndpoint> PingReplied;

		#region Fields

		System.Net.NetworkInformation.Ping _ping;
		/// <summary>
		/// Held as doubles so Percentage divides without integer truncation before scaling.
		/// </summary>
		private double _totalcount;
		private double _success;
		private bool _isonline;
		private string _hostname;
		private string _name;
		private string _hexcolor;
		private System.Net.NetworkInformation.PingReply _reply;
		private DateTime _lastsuccessfulping;
		private bool _output;
		private double _posx;
		private double _posy;

		#endregion Fields

		[System.Xml.Serialization.XmlIgnore]
		public NetworkGroup Group { get; set; }

		#region Properties

		[System.Xml.Serialization.XmlIgnore]
		public ObservableList<System.Windows.Point> ChartData { get; set; }

		/// <summary>
		/// Starts false, so a first failure fires nothing and a first success fires
		/// PingStateChanged.
		/// </summary>
		private bool IsOnline
		{
			get { return _isonline; }
			set
			{
				if (_isonline != value)
				{
					_isonline = value;
					if (PingStateChanged != null) PingStateChanged(this);
				}
			}
		}

		public string Hostname
		{
			get { return _hostname; }

			set
			{
				_hostname = value;
				OnPropertyChanged(nameof(Hostname));

				// Changing the hostname while a send is pending makes SendAsync throw
				// InvalidOperationException, which Ping ignores; the running loop uses the new
				// name on its next send after the 1 s wait.
				if (Hostname != "") Ping();
			}
		}

		public string Name
		{
			get { return _name; }

			set
			{
				_name = value;
				OnPropertyChanged(nameof(Name));
			}
		}

		public Color Color { get { return Garvotix.Drawing.Imaging.HexToColor(HexColor); } }

		public SolidColorBrush Brush { get { return new SolidColorBrush(Color); } }

		public string HexColor
		{
			get { return _hexcolor; }
			set
			{
				_hexcolor = value;
				// Raises Brush, not HexColor or Color; Brush builds a new brush from the hex
				// string on every read.
				OnPropertyChanged(nameof(Brush));
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public System.Net.NetworkInformation.PingReply Reply { get { return _reply; } set { _reply = value; OnPropertyChanged(nameof(Reply)); } }

		public DateTime LastSuccessfulPing { get { return _lastsuccessfulping; } }

		public string PercentageString { get { return Percentage + "%"; } }

		/// <summary>
		/// Example: 37 successes over 40 sends gives (37 / 40) * 100 = 92.5, truncated to 92; with
		/// no sends it is 0.
		/// </summary>
		public int Percentage { get { if (_totalcount > 0) return (int)((_success / _totalcount) * 100); else return 0; } }

		public System.Net.NetworkInformation.IPStatus State
		{
			get
			{
				if (Reply == null) return System.Net.NetworkInformation.IPStatus.Unknown;
				else return Reply.Status;
			}
		}

		public string RoundTripTimeString
		{
			get
			{
				if (Reply == null) return "";
				else return Reply.RoundtripTime + "ms";
			}
		}

		public bool Output
		{
			get { return _output; }
			set
			{
				_output = value;
				OnPropertyChanged(nameof(Output));
			}
		}

		public double PosX
		{
			get { return _posx; }
			set { _posx = value; OnPropertyChanged(nameof(PosX)); }
		}
		public double PosY
		{
			get { return _posy; }
			set { _posy = value; OnPropertyChanged(nameof(PosY)); }
		}

		#endregion Properties

		#region Constructor

		public NetworkEndpoint()
		{
			ChartData = new Garvotix.Collections.ObservableList<System.Windows.Point>();
			// Each new endpoint starts with a random colour until HexColor is set.
			HexColor = Garvotix.Drawing.Imaging.ColorToHex(Garvotix.Drawing.Imaging.GetRandomColor());
			// One Ping component per endpoint, so at most one send per endpoint is pending at a
			// time.
			_ping = new System.Net.NetworkInformation.Ping();
			_ping.PingCompleted += Ping_PingCompleted;
		}

		#endregion Constructor

		#region Methods

		/// <summary>
		/// async void, so callers get control back at once and the 1 s retry wait blocks nothing.
		/// </summary>
		public async void Ping()
		{
			if (_isdisposed) return;

			try
			{
				// Counted once the send is under way, so a ping still in flight lowers Percentage
				// until its reply arrives, and a refused send is not counted.
				_ping.SendAsync(Hostname, null);
				_totalcount++;
			}
			catch (Exception ex)
			{
				Reply = null;
				// Refused while another send is pending: that one goes on with the loop. Any other
				// refusal counts as offline, and the loop tries again after 1 s.
				if (ex is InvalidOperationException) return;
				IsOnline = false;
				await System.Threading.Tasks.Task.Delay(1000);
				Ping();
			}
		}

		private async void Ping_PingCompleted(object sender, System.Net.NetworkInformation.PingCompletedEventArgs e)
		{
			// e.Reply can be null, which the checks below treat as offline.
			Reply = e.Reply;


			// Keeps at most 25 points: at 25 the oldest is dropped first; with a null reply a
			// point is dropped and none added. X is the time of day in ticks, Y the round trip in
			// ms.
			if (ChartData.Count == 25)
				ChartData.Remove(ChartData.First());

			if (Reply != null)
				ChartData.Add(new System.Windows.Point(DateTime.Now.TimeOfDay.Ticks, Reply.RoundtripTime));

            //reset after 100k
			if (_totalcount == 100000)
			{
				_totalcount = 0;
				_success = 0;
			}
			
			if (Reply != null && Reply.Status == System.Net.NetworkInformation.IPStatus.Success)
			{
                IsOnline = true;
				_success++;
				_lastsuccessfulping = DateTime.Now;
			}
			else IsOnline = false;

			// Raises the derived properties, which have no setters of their own to notify.
			Notify();
            
            if (PingReplied != null) PingReplied(this);

			// This wait sets the ping interval; the loop goes on until Dispose detaches this
			// handler and makes Ping return early.
			await System.Threading.Tasks.Task.Delay(1000);

			Ping();
		}

		private void Notify()
		{
			OnPropertyChanged("Reply");
			OnPropertyChanged("State");
			OnPropertyChanged("PercentageString");
			OnPropertyChanged("RoundTripTimeString");
			OnPropertyChanged("LastSuccessfulPing");
		}

		public override string ToString()
		{
			return Hostname;
		}

		#endregion Methods
		#region IDisposable

		bool _isdisposed = false;

		/// <summary>
		/// Sets the flag, so the next scheduled Ping returns early, and releases the ping component;
		/// a reply still pending no longer reaches this endpoint.
		/// </summary>
		public void Dispose()
		{
			_isdisposed = true;
			_ping.PingCompleted -= Ping_PingCompleted;
			_ping.Dispose();
		}

		#endregion IDisposable
	}

	/// <summary>
	/// Sets Group on each added endpoint and disposes each removed one, which ends its ping loop.
	/// Its own Network back-reference is set by Network when the group is added.
	/// </summary>
	public class NetworkGroup : ObservableObject, IDisposable
	{
		public string Name { get; set; }

		public ObservableList<NetworkEndpoint> Endpoints { get; set; }

		[System.Xml.Serialization.XmlIgnore]
		public Network Network { get; set; }

		public NetworkGroup()
		{
			Endpoints = new Garvotix.Collections.ObservableList<NetworkEndpoint>();
			Endpoints.CollectionChanged += Endpoints_CollectionChanged;
		}

		private void Endpoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				e.NewItems.OfType<NetworkEndpoint>().ToList().ForEach(nep => nep.Group = this);
			}
			else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				e.OldItems.OfType<NetworkEndpoint>().ToList().ForEach(nep => nep.Dispose());
			}

			// Network stays null until the group is added to a network, so earlier changes notify
			// nobody.
			if(Network != null)
				Network.RaisePropertyChanged(nameof(Network.Endpoints));
		}

		public override string ToString()
		{
			return Name;
		}

		public void Dispose()
		{
			Endpoints.ToList().ForEach(ep => ep.Dispose());
		}
	}
}
