/*
 * Holds a table of ad setting rows. An AdTable wraps an array of Status records, and each record
 * has an id, an active flag, ten integer state values and five strings. Rows come from the
 * constructors, or from JSON deserialised into the public fields. Nothing here checks ids or
 * values.
 */
namespace Cross
{
	public class AdTable
	{
        public Status[] list;

        public bool status = false;

        public bool eof = false;
		
		public AdTable() {}
		
		/// <summary>
		/// The params array is stored through the virtual List setter, so a subclass that overrides
		/// List also sees rows passed here.
		/// </summary>
		public AdTable(params Status[] status)
		{
			this.List = status;
		}
		
		public virtual Status[] List {
			get { return this.list; }
			set { this.list = value; }
		}

		public class Status
		{
			public int id;
			
			public int active;
			
			public int state01;
			
			public int state02;
			
			public int state03;
			
			public int state04;
			
			public int state05;
			
			public int state06;
			
			public int state07;
			
			public int state08;
			
			public int state09;
			
			public int state10;
			
			public string string01;
			
			public string string02;
			
			public string string03;
			
			public string string04;
			
			public string string05;
			
			public Status() {}
			
			/// <summary>
			/// This shorter form covers only five states; state06 to state10 keep their default of
			/// zero.
			/// </summary>
			public Status(int id, int active, int state01, int state02, int state03, int state04, int state05, 
				string string01, string string02, string string03, string string04, string string05) 
			{
				this.id = id;
				this.active = active;
				this.state01 = state01;
				this.state02 = state02;
				this.state03 = state03;
				this.state04 = state04;
				this.state05 = state05;
				this.string01 = string01;
				this.string02 = string02;
				this.string03 = string03;
				this.string04 = string04;
				this.string05 = string05;
			}
			
			/// <summary>
			/// The full form sets all ten state weights that AdManager.Judge can roll against.
			/// </summary>
			public Status(int id, int active, int state01, int state02, int state03, int state04, int state05, int state06, int state07, int state08, int state09, int state10,
				string string01, string string02, string string03, string string04, string string05) 
			{
				this.id = id;
				this.active = active;
				this.state01 = state01;
				this.state02 = state02;
				this.state03 = state03;
				this.state04 = state04;
				this.state05 = state05;
				this.state06 = state06;
				this.state07 = state07;
				this.state08 = state08;
				this.state09 = state09;
				this.state10 = state10;
				this.string01 = string01;
				this.string02 = string02;
				this.string03 = string03;
				this.string04 = string04;
				this.string05 = string05;
			}
		}
	}
}
