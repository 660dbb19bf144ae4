/*
 * Turns server packets about the player's resources into changes to PlayerData.CURRENTPLAYER, the
 * ResourceMng box table and parts of the UI. InitProtocolMap keys each packet name to its handler,
 * and the inherited dispatch passes the decoded Hashtable in. Handlers read fields by key and
 * parse them with int.Parse or long.Parse on ToString, so a missing key throws
 * NullReferenceException and non-numeric text throws FormatException. Some packets carry new
 * totals, from which a handler derives the change itself, while others carry amounts to add. Where
 * a NOTICE key is present, a message box also reports the change.
 */
using System;
using System.Collections;

	public class CollectionProcessor : GeneralProcessor
	{
		public CollectionProcessor()
		{
		}
		
		/// <summary>
		/// No events are registered here; this processor reacts only to protocol packets.
		/// </summary>
		protected override void InitEventMap ()
		{

		}
		
		protected override void InitProtocolMap ()
		{	
			m_ProtocolMap[ "SC_ASYNCGF" ] = new ProtocolHandler( ON_SC_ASYNCGF ) ;
			m_ProtocolMap[ "SC_MOBILITY_TIME" ] = new ProtocolHandler( ON_SC_MOBILITY_TIME ) ;
			m_ProtocolMap[ "SC_STAMINA" ] = new ProtocolHandler( ON_SC_STAMINA ) ;
			m_ProtocolMap[ "SC_ACTINGPOWER" ] = new ProtocolHandler( ON_SC_ACTINGPOWER ) ;
			m_ProtocolMap[ "SC_UPDATEEXP" ] = new ProtocolHandler( ON_SC_UPDATEEXP ) ;
			m_ProtocolMap[ "SC_ADD_GOLD" ] = new ProtocolHandler( ON_SC_ADD_GOLD ) ;
			m_ProtocolMap[ "SC_ADD_FOOD" ] = new ProtocolHandler( ON_SC_ADD_FOOD ) ;
			m_ProtocolMap[ "SC_ADD_CR" ] = new ProtocolHandler( ON_SC_ADD_CR ) ;
			m_ProtocolMap[ "SC_ADD_BP" ] = new ProtocolHandler( ON_SC_ADD_BP ) ;
			m_ProtocolMap[ "SC_ADD_BP_ITEM" ] = new ProtocolHandler( ON_SC_ADD_BP_ITEM ) ;
			m_ProtocolMap[ "SC_ADD_CR_ITEM" ] = new ProtocolHandler( ON_SC_ADD_CR_ITEM ) ;
			m_ProtocolMap[ "SC_ADD_RBOX" ] = new ProtocolHandler( ON_SC_ADD_RBOX ) ;
			m_ProtocolMap[ "SC_LVUP_RBOX" ] = new ProtocolHandler( ON_SC_LVUP_RBOX ) ;
			m_ProtocolMap[ "SC_LEVELUP" ] = new ProtocolHandler( ON_SC_LEVELUP ) ;
			m_ProtocolMap[ "SC_PLAYER_MAIN_INFO" ] = new ProtocolHandler( ON_SC_PLAYER_MAIN_INFO ) ;
			m_ProtocolMap[ "SC_RBOX_INFO" ] = new ProtocolHandler( ON_SC_RBOX_INFO ) ;
			m_ProtocolMap[ "SC_TAKE_RBOX" ] = new ProtocolHandler( ON_SC_TAKE_RBOX ) ;
			m_ProtocolMap[ "SC_BARRIER_ITEM" ] = new ProtocolHandler( ON_SC_BARRIER_ITEM ) ;
		}

		/// <summary>
		/// A shield bought in the shop or the shield window: SEC is its time from now, CRY the
		/// crystals left; the CS_BUY_ITEM it answers names the shield and its count.
		/// </summary>
		private void ON_SC_BARRIER_ITEM( Hashtable GPakcet )
		{
			PlayerData.CURRENTPLAYER.SetShieldTime( long.Parse( GPakcet[ "SEC" ].ToString() ) ) ;
			PlayerData.CURRENTPLAYER.CP = int.Parse( GPakcet[ "CRY" ].ToString() ) ;
			// This depends on LastRequest still being the purchase request this packet answers,
			// because ITEMID and COUNT are read from it and not from the packet.
			Hashtable request = (Hashtable)MiniJSON.MiniJSON.JsonDecode( ConnectMng.GetInstance().LastRequest ) ;
			MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 1231 , ShopTable.GetInstance().GetItemName( int.Parse( request[ "ITEMID" ].ToString() ) ) , request[ "COUNT" ].ToString() ) ) ;
			UIMng.SELF.UpdateShieldUICrystal() ;
		}
		
		private void ON_SC_ASYNCGF( Hashtable GPakcet )
		{
			// The keys are copied as they stand from the packet, so their case has to match what
			// SetProperties expects, e.g. "Stamina" and not "STAMINA".
			PlayerData.CURRENTPLAYER.SetProperties( GPakcet , new string[] { "GOLD" , "FOOD" , "Stamina" , "ActingPower" } ) ;
		}
		
		private void ON_SC_LEVELUP( Hashtable GPakcet )
		{
			// While the new tutorial runs, the level-up flag is left unset, although all the level
			// data below is still applied.
			if( !NewTutorialMng.bRunning )
			{
				PlayerData.CURRENTPLAYER.EventStatus.IsLevelUp = true ;
			}

			PlayerData.CURRENTPLAYER.SetProperties( GPakcet , new string[] { "LV" , "NExp" } ) ;
			PlayerData.CURRENTPLAYER.SetMobilty( int.Parse( GPakcet[ "ActingPower" ].ToString() ) , int.Parse( GPakcet[ "ActingPower" ].ToString() ) ) ;
			ResourceMng.GetInstance().CheckResourceBox() ;
			PlayerData.CURRENTPLAYER.SetStamina( int.Parse( GPakcet[ "Stamina" ].ToString() ) , int.Parse( GPakcet[ "Stamina" ].ToString() ) ) ;
			MasteryMng.GetInstance().SetTotalPoint( int.Parse( GPakcet[ "MAtt" ].ToString() ) );
			// These events are published only after level, mobility, stamina and mastery points
			// are stored, so subscribers read the new values.
			EventDispatcher.SELF.Publish( "SET_FUNCTION_OPEN" ) ;
			
			EventDispatcher.SELF.Publish( "UPDATE_MAIN_PAGE_BUTTON_POS" ) ;
			
			GameMng.GetInstance().IsShowConstructionNew();
		}
		
		private void ON_SC_ADD_RBOX( Hashtable GPakcet )
		{
			ResourceMng.GetInstance().UpdateResourceTable( int.Parse( GPakcet[ "HANDLE" ].ToString() ) , int.Parse( GPakcet[ "TYPE" ].ToString() ) , int.Parse( GPakcet[ "NUM" ].ToString() ) , 1 , 0 , int.Parse( GPakcet[ "TIME" ].ToString() ) ) ;
			UIMng.SELF.HideResourceUpgrade() ;
			// FOOD and GOLD are set from the packet after the box is recorded, and
			// CheckResourceBox then runs on the updated table.
			PlayerData.CURRENTPLAYER.SetProperties( GPakcet , new string[] { "FOOD" , "GOLD" } ) ;
			ResourceMng.GetInstance().CheckResourceBox() ;
		}
		
		private void ON_SC_LVUP_RBOX( Hashtable GPakcet )
		{
			ResourceMng.GetInstance().UpgradeResourceTable( int.Parse( GPakcet[ "HANDLE" ].ToString() ) , int.Parse( GPakcet[ "BOXLV" ].ToString() ) ) ;
			// The packet carries FOOD and GOLD as totals after the upgrade cost, which are
			// assigned rather than subtracted here.
			PlayerData.CURRENTPLAYER.SetProperties( GPakcet , new string[] { "FOOD" , "GOLD" } ) ;
			UIMng.SELF.HideResourceUpgrade() ;
		}
		
		private void ON_SC_ADD_CR( Hashtable GPakcet )
		{
			PlayerData.CURRENTPLAYER.AddCP( int.Parse( GPakcet[ "CR" ].ToString() ) ) ;
		}
		
		private void ON_SC_ADD_BP( Hashtable GPakcet )
		{
			PlayerData.CURRENTPLAYER.AddBP( int.Parse( GPakcet[ "BP" ].ToString() ) ) ;
		}
		
		private void ON_SC_ADD_CR_ITEM( Hashtable GPakcet )
		{	
			// Only the presence of NOTICE matters; its value is never read, and CP is added
			// whether or not the message shows.
			if( GPakcet[ "NOTICE" ] != null )
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 2152 , new string[]{Util.GetInstance().GetNumberFormat( int.Parse( GPakcet[ "CR" ].ToString() ) )} ) ) ;
			}
			
			PlayerData.CURRENTPLAYER.AddCP( int.Parse( GPakcet[ "CR" ].ToString() ) ) ;
		}
		
		private void ON_SC_ADD_BP_ITEM( Hashtable GPakcet )
		{	
			if( GPakcet[ "NOTICE" ] != null )
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 2168 , new string[]{Util.GetInstance().GetNumberFormat( int.Parse( GPakcet[ "BP" ].ToString() ) )} ) ) ;
			}
			
			PlayerData.CURRENTPLAYER.AddBP( int.Parse( GPakcet[ "BP" ].ToString() ) ) ;
		}
		
		private void ON_SC_ADD_GOLD( Hashtable GPakcet )
		{			
			PlayerData.CURRENTPLAYER.AddGold( int.Parse( GPakcet[ "GOLD" ].ToString() ) ) ;
		}
		
		private void ON_SC_ADD_FOOD( Hashtable GPakcet )
		{			
			PlayerData.CURRENTPLAYER.AddFood( int.Parse( GPakcet[ "FOOD" ].ToString() ) ) ;

		}
		
		private void ON_SC_MOBILITY_TIME( Hashtable packet )
		{
			// TIME goes through DateTime.Parse, which follows the current culture, and is handed
			// to subscribers as the only element of the argument array.
			EventDispatcher.SELF.Publish( "UPDATE_PLAYER_INFO" , new object[]{ DateTime.Parse( packet[ "TIME" ].ToString() ) } ) ;
		}
		
		private void ON_SC_STAMINA( Hashtable GPakcet )
		{
			// The packet holds the new total, so the change is derived: with 30 held and 50
			// received, Value is 20, the message shows 20 and AddStamina(20) leaves 50. A lower
			// total gives a negative Value.
			int CurrentStamina = int.Parse( GPakcet[ "Stamina" ].ToString() ) ;
			int Value = CurrentStamina - PlayerData.CURRENTPLAYER.Stamina ;
			
			if( GPakcet[ "NOTICE" ] != null )
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 16006 , new string[]{Value.ToString() , StringMng.GetInstance().Get( StringID.STAMINA )} ) ) ;
			}
			
			PlayerData.CURRENTPLAYER.AddStamina( Value ) ;
		}
		
		public void ON_SC_ACTINGPOWER( Hashtable GPakcet )
		{
			int CurrentMobility = int.Parse( GPakcet[ "ActingPower" ].ToString() ) ;
			// Value is taken before the assignment and is used only for the message: with 12 held
			// and 20 received, the message shows 8.
			int Value = CurrentMobility - PlayerData.CURRENTPLAYER.Mobility ;
			PlayerData.CURRENTPLAYER.Mobility = CurrentMobility;
			if( GPakcet[ "NOTICE" ] != null )
			{
				MsgBoxMng.GetInstance().ShowMessageBox_None( StringMng.GetInstance().Get( 16006 , new string[]{Value.ToString() , StringMng.GetInstance().Get( StringID.MOBILITY )} ) ) ;
			}
		}

        public void ON_SC_PLAYER_MAIN_INFO(Hashtable GPacket)
        {
            // These keys are mixed case ("Food", "Gold") unlike "FOOD" and "GOLD" in other
            // packets, and Hashtable lookups are case-sensitive by default.
            int Stamina = int.Parse(GPacket["Stamina"].ToString());
            int ActingPower = int.Parse(GPacket["ActingPower"].ToString());
            int FoodValue = int.Parse(GPacket["Food"].ToString());
            int GoldValue = int.Parse(GPacket["Gold"].ToString());
            int BPValue = int.Parse(GPacket["BP"].ToString());

            PlayerData.CURRENTPLAYER.SetPlayerMainInfo(Stamina, ActingPower, FoodValue, GoldValue, BPValue);
        }
		
		private void ON_SC_RBOX_INFO( Hashtable GPakcet )
		{
			// BOX must decode to an ArrayList; any other type makes the cast throw.
			ResourceMng.GetInstance().SetResourceTable( (ArrayList)GPakcet[ "BOX" ] ) ;
		}
		
		// The box was emptied down to REMAIN; the collected amount comes as SC_ADD_GOLD/SC_ADD_FOOD.
		// The box on its floor (gold on stair 2, food on stair 1) shows what is left at once; its own
		// timer counts on from there after its rest.
		private void ON_SC_TAKE_RBOX( Hashtable GPakcet )
		{
			int handle = int.Parse( GPakcet[ "HANDLE" ].ToString() ) ;
			ResourceMng.GetInstance().UpdateAmount( handle , int.Parse( GPakcet[ "REMAIN" ].ToString() ) ) ;
			// Indexes 0 to 4 are gold slots and 5 to 9 food slots, with i % 5 as the slot: i = 7
			// reads FOOD slot 2. All ten are checked with no early exit.
			for( int i = 0 ; i < 10 ; i++ )
			{
				ResourceMng.ResourceData box = ResourceMng.GetInstance().GetResourceTable( i < 5 ? ResourceMng.RESOURCE_TYPE.GOLD : ResourceMng.RESOURCE_TYPE.FOOD , i % 5 ) ;
				if( box.iHandle == handle )
					Floor.GetFloorByStair( i < 5 ? 2 : 1 ).transform.FindChild( "PanelInventory/" + box.iBoxNumber ).GetComponent<ResourceItem>().Label_Amount.text = Util.GetInstance().GetNumberFormat( box.iAmount ) ;
			}
		}
		
		private void ON_SC_UPDATEEXP( Hashtable GPakcet )
		{
			// Only NExp changes; the level itself changes through SC_LEVELUP.
			PlayerData.CURRENTPLAYER.SetProperties( GPakcet , new string[] { "NExp" } ) ;	
		}
	}
