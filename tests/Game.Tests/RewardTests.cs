using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Rewards: gift box, calendar, daily activity, events, mastery, shield. Each test opens the screen
/// as the player's button does, takes the reward and checks what the screen and the server hold.
/// </summary>
public class RewardTests
{
	[Fact]
	public void GiftBoxGivesOneGiftsItem()
	{
		using (GameStart game = new GameStart())
		{
			PanelMainPage page = game.Login();
			int bags = ShopTable.GetInstance().GetItemCount(302);
			GiftUI gift = ScreenTests.Open<GiftUI>(page, "Button_Gift");
			InventorySlotData row = null;
			Assert.True(GameStart.RunUntil(() => (row = ScreenTests.Row<InventorySlotData>()) != null), "no gift rows\n" + game.Log);
			Transform grid = row.transform.parent;
			Assert.Equal(2, grid.childCount);
			// The GM's gift (box 401: one gold bag).
			Transform welcome = null;
			foreach (Transform r in grid)
				if (ScreenTests.Text(r, "Label_From") == "GM(Welcome)")
					welcome = r;
			Assert.NotNull(welcome);

			ScreenTests.Tap(welcome, "Button_Get", () => ShopTable.GetInstance().GetItemCount(302) == bags + 1, "the gift's bag never came");
			Assert.True(GameStart.RunUntil(() => grid.childCount == 1), "the taken gift's row stayed");
			lock (game.State)
			{
				Assert.Equal(1, game.State.Gifts.Count);
				Assert.Equal(bags + 1, game.State.ItemCount(302));
			}
		}
	}
}
