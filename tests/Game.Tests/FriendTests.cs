/*
 * Drives the friend list and the profile page of a menu scene booted past the tutorial with
 * offline answers. List actions take a PersonDataGroup. After PastTutorialStage.Confirm or Done
 * completes the request and closes the dialog it opens, the same object in
 * MenuScene.Param.friend_data_list is changed in place. The profile test checks that the list
 * entry, the profile's counts and its relation label stay in step.
 */
using System.Collections.Generic;
using Xunit;

public class FriendTests
{
	[Fact]
	public void List_Unfollow_FollowBack_RemoveFollower_AndSearchByCode()
	{
		PastTutorialStage.Boot();
		TestGame.Enter<TestMenuScene>((int)MenuScene.MenuType.Friend);
		var list = TestGame.Opened<MenuFriendListController>();
		List<PersonDataGroup> friends = MenuScene.Param.friend_data_list;
		Assert.Equal(15, friends.Count);
		// These are the follow and follower limits that the list's offline answer sets.
		Assert.Equal(new[] { 30, 50 }, new[] { MenuScene.Param.follow_max, MenuScene.Param.follower_max });

		PersonDataGroup mutual = friends[0], follower = friends[2];
		list.DeleteFollowClickFunc(mutual);
		PastTutorialStage.Confirm();
		Assert.False(mutual.is_follow);
		Assert.True(mutual.is_follower);
		list.AddFollowClickFunc(mutual);
		PastTutorialStage.Done();
		Assert.True(mutual.is_follow);
		list.DeleteFollowerClickFunc(follower);
		PastTutorialStage.Confirm();
		Assert.False(follower.is_follower);
		// Removing a follower clears the flag but keeps the row, so the list still holds 15
		// entries.
		Assert.Equal(15, friends.Count);

		// The code typed keeps letters and digits only; the search opens the found player's profile.
		var input = TestGame.Get<UIInput>(list, "m_Input");
		input.value = "ab-12 cd/ef3";
		list.OnInputChanged();
		// The dash, the spaces and the slash are dropped from "ab-12 cd/ef3", leaving "ab12cdef3".
		Assert.Equal("ab12cdef3", input.value);
		list.FriendSearchAndOpenProfile();
		TestGame.RunUntilAnswered();
		Assert.Equal(100, MenuScene.Param.target_user_id);
		Assert.Equal("PPPPPPPPPPP", MenuScene.Param.FocusProfile.friend_code);
	}

	[Fact]
	public void ProfilePage_FollowActions_KeepTheCountsTheListAndTheRelationInStep()
	{
		PastTutorialStage.Boot();
		var scene = TestGame.Enter<TestMenuScene>((int)MenuScene.MenuType.Friend);
		TestGame.Opened<MenuFriendListController>();
		// Friend 300 follows the player only; opening its profile from the list fetches it.
		scene.ExecuteOpenProfile(300);
		var page = TestGame.Opened<MenuProfileController>();
		ProfileDataGroup profile = MenuScene.Param.FocusProfile;
		// The list entry for user 300 is taken before the actions, so the test can confirm that
		// the profile page also updates it.
		PersonDataGroup listed = MenuScene.Param.friend_data_list.Find(p => 300 == p.user_id);
		var relation = TestGame.Get<UILabel>(page, "m_RelationLabel");

		page.OnClickAddFollowButton();
		PastTutorialStage.Done();
		Assert.True(profile.is_follow && listed.is_follow);
		Assert.Equal(new[] { 1, 2 }, new[] { profile.follow_num, profile.follower_num });
		Assert.Equal("100122", relation.text);

		// Removing a follower lowers the count of those that user follows; unfollowing lowers its followers.
		page.OnClickDeleteFollowerButton();
		PastTutorialStage.Confirm();
		Assert.False(profile.is_follower || listed.is_follower);
		Assert.Equal(new[] { 0, 2 }, new[] { profile.follow_num, profile.follower_num });
		Assert.Equal("100120", relation.text);
		page.OnClickDeleteFollowButton();
		PastTutorialStage.Confirm();
		Assert.False(profile.is_follow || listed.is_follow);
		Assert.Equal(new[] { 0, 1 }, new[] { profile.follow_num, profile.follower_num });
		Assert.Equal("100123", relation.text);
		// The follower label carries the new follower_num 1 and the follower_max 50.
		Assert.Equal("100104 1 50", TestGame.Get<UILabel>(page, "m_FollowerNumLabel").text);
	}
}
