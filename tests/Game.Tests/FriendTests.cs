// Friends and profiles: GetFriendList, GetPublicUserDetailData, RequestFriend, CancelRequestFriend,
// ReplyRequestFriend and FriendRelease through their wrappers as the friend screens make them, between two users
// of two accounts on the same server.
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection(EngineCollection.Name)]
	public class FriendTests
	{
		/// <summary>
		/// A user of these tests, made as a first run makes one on its own install; logged in again later as
		/// the login check does with the account it keeps.
		/// </summary>
		sealed class Player
		{
			public readonly string UserId, GameUserId;
			readonly string mAppId, mPassword;

			public Player(GameRun run, string name, string doll)
			{
				UserId = run.NewUser(name, doll);
				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				GameUserId = comm.account.gameuserID.Val;
				mAppId = comm.account.appID.Val;
				mPassword = comm.account.password.Val;
				// What the title does each time it opens.
				ApiModule_CheckTimeSpan.ClearKeyList();
			}

			public void LogIn()
			{
				SystemData.CommData comm = SysDataManager.Get<SystemData.CommData>();
				comm.publicUser.userID.Val = UserId;
				comm.account.gameuserID.Val = GameUserId;
				comm.account.appID.Val = mAppId;
				comm.account.password.Val = mPassword;
				ApiModule_CheckTimeSpan.ClearKeyList();
				GameRun.Login();
				cUserInitializationRequest init = GameRun.Request<cUserInitializationRequest>("UserInitialize");
				init.AttachComponent();
				init.ReqStart();
				Assert.True(GameRun.Finish(init), "the user data was not loaded");
			}
		}

		// The friend menu's download (cScrFriendMenu.co_GetFriendList), then its list (cFriendManager.MakeUserList).
		static cUserInfo[] FriendList(eFriendStatus status)
		{
			cGetFriendListRequest request = GameRun.Request<cGetFriendListRequest>("cGetFriendListRequest");
			request.AttachComponent();
			request.ReqStart();
			Assert.True(GameRun.Finish(request), "GetFriendList failed");
			return cFriendManager.MakeUserList(status).ToArray();
		}

		// cScrFriendConfirm's request for the confirmed user, run to its end; its State afterwards.
		static int Confirm<T, M>(string name, Action<T> attach) where T : cAPIModuleRequest<M> where M : ApiModuleBase
		{
			T request = GameRun.Request<T>(name);
			attach(request);
			request.ReqStart();
			GameRun.Finish(request);
			return request.State;
		}

		static int RequestFriend(Player to)
		{
			Assert.True(cRequestFriendRequest.IsFriendRequestOK(to.GameUserId));
			return Confirm<cRequestFriendRequest, RequestFriend>("FriendApiRequest", r => r.AttachComponent(to.GameUserId));
		}

		// What the request tab and the confirm screen send for the user chosen there.
		static int Reply(cUserInfo asking, ReplyRequestFriend.eConsentType consent)
		{
			return Confirm<cReplyRequestFriendRequest, ReplyRequestFriend>("FriendApiRequest", r => r.AttachComponent(asking.GameUserId, consent));
		}

		static int Withdraw(cUserInfo asked)
		{
			return Confirm<cCancelRequestFriendRequest, CancelRequestFriend>("FriendApiRequest", r => r.AttachComponent(asked.GameUserId));
		}

		static int Release(cUserInfo friend)
		{
			return Confirm<cFriendReleaseRequest, FriendRelease>("FriendApiRequest", r => r.AttachComponent(friend.GameUserId));
		}

		// The client's user (Bob) asks Alice and Alice accepts; the client is left logged in as Alice.
		static void MakeFriends(Player alice)
		{
			RequestFriend(alice);
			alice.LogIn();
			Assert.Equal(cAPIModuleRequest<ReplyRequestFriend>.StateSuccess, Reply(FriendList(eFriendStatus.Waiting).Single(), ReplyRequestFriend.eConsentType.Agreement));
		}

		// The friend search (cScrFriendSearch.GetUserDetailData) finds Alice by her user id and keeps her for
		// the request's confirm screen, with her name and her doll's body part.
		[Fact]
		public void SearchKeepsTheUserFoundForTheRequest()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				new Player(run, "Bob", "2");

				cGetPublicUserDetailDataRequst search = GameRun.Request<cGetPublicUserDetailDataRequst>("GetPublicUserDetailData");
				search.AttachComponentUserIds(new string[] { alice.UserId }, true);
				search.SucceededCallback = () => cFriendManager.SaveFriendConfirm(eFriendConfirmType.Request, new cUserInfo(search.GetUserData(alice.UserId), false, true));
				search.ReqStart();
				Assert.True(GameRun.Finish(search));

				cUserInfo found = cFriendManager.LoadFriendConfirm().UserInfo;
				Assert.Equal(alice.GameUserId, found.GameUserId);
				Assert.Equal("Alice", found.UserName);
				Assert.Equal("doll01", found.DollId);
				Assert.Equal("P1001", found.BodyParts.ItemId);
			}
		}

		// An id that no user has: the search gets UserIdNotfound.
		[Fact]
		public void SearchForAnUnknownIdFindsNoUser()
		{
			using (GameRun run = new GameRun())
			{
				new Player(run, "Bob", "2");
				bool notFound = false;

				cGetPublicUserDetailDataRequst search = GameRun.Request<cGetPublicUserDetailDataRequst>("GetPublicUserDetailData");
				search.AttachComponentUserIds(new string[] { "999999999" }, true);
				search.UserIdNotfoundCallback = () => notFound = true;
				search.ReqStart();
				GameRun.Finish(search);

				Assert.Equal(cGetPublicUserDetailDataRequst.StateUserIdNotfound, search.State);
				Assert.True(notFound);
			}
		}

		// Bob asks Alice after his friend menu got his list: his list, asked for again within its 300 s, holds
		// Alice as asked (the reply marked the friend signal), Alice's holds Bob as asking, with his name and doll.
		[Fact]
		public void RequestShowsOnBothUsersLists()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");
				Assert.Empty(FriendList(eFriendStatus.Request));

				Assert.Equal(cAPIModuleRequest<RequestFriend>.StateSuccess, RequestFriend(alice));

				Assert.Equal(alice.GameUserId, FriendList(eFriendStatus.Request).Single().GameUserId);
				alice.LogIn();
				cUserInfo asking = FriendList(eFriendStatus.Waiting).Single();
				Assert.Equal(bob.GameUserId, asking.GameUserId);
				Assert.Equal("Bob", asking.UserName);
				Assert.Equal("doll03", asking.DollId);
				Assert.Equal("P1001", asking.BodyParts.ItemId);
				Assert.Empty(FriendList(eFriendStatus.Friend));
			}
		}

		// A request already sent, which the local list does not hold yet: the server answers SnsStatusRequest.
		[Fact]
		public void SecondRequestIsRefusedAsSentAlready()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				new Player(run, "Bob", "2");
				RequestFriend(alice);

				Assert.Equal(cRequestFriendRequest.StateSnsStatusRequest, RequestFriend(alice));
			}
		}

		// Alice accepts Bob's request: both lists hold the other as a friend.
		[Fact]
		public void AcceptedRequestMakesBothFriends()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");

				MakeFriends(alice);

				Assert.Equal(bob.GameUserId, FriendList(eFriendStatus.Friend).Single().GameUserId);
				Assert.Empty(FriendList(eFriendStatus.Waiting));
				bob.LogIn();
				Assert.Equal(alice.GameUserId, FriendList(eFriendStatus.Friend).Single().GameUserId);
				Assert.Empty(FriendList(eFriendStatus.Request));
			}
		}

		// Alice refuses Bob's request: neither list holds the other.
		[Fact]
		public void RefusedRequestIsDropped()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");
				RequestFriend(alice);
				alice.LogIn();

				Assert.Equal(cAPIModuleRequest<ReplyRequestFriend>.StateSuccess, Reply(FriendList(eFriendStatus.Waiting).Single(), ReplyRequestFriend.eConsentType.Reject));

				Assert.Empty(FriendList(eFriendStatus.Waiting));
				bob.LogIn();
				Assert.Empty(FriendList(eFriendStatus.Request));
			}
		}

		// Bob withdraws his request: it leaves both lists.
		[Fact]
		public void WithdrawnRequestLeavesBothLists()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				new Player(run, "Bob", "2");
				RequestFriend(alice);

				Assert.Equal(cAPIModuleRequest<CancelRequestFriend>.StateSuccess, Withdraw(FriendList(eFriendStatus.Request).Single()));

				Assert.Empty(FriendList(eFriendStatus.Request));
				alice.LogIn();
				Assert.Empty(FriendList(eFriendStatus.Waiting));
			}
		}

		// Answers that came too late: Alice accepts a request that Bob withdrew meanwhile (SnsDataNotFound), and
		// Bob withdraws a request that Alice accepted meanwhile (SnsStatusFriend).
		[Fact]
		public void LateAnswersGetTheStateOfTheOtherSide()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");
				RequestFriend(alice);
				cUserInfo asked = FriendList(eFriendStatus.Request).Single();
				alice.LogIn();
				cUserInfo asking = FriendList(eFriendStatus.Waiting).Single();
				bob.LogIn();
				Withdraw(asked);
				alice.LogIn();

				Assert.Equal(cReplyRequestFriendRequest.StateSnsDataNotFound, Reply(asking, ReplyRequestFriend.eConsentType.Agreement));

				bob.LogIn();
				RequestFriend(alice);
				alice.LogIn();
				Reply(FriendList(eFriendStatus.Waiting).Single(), ReplyRequestFriend.eConsentType.Agreement);
				bob.LogIn();
				Assert.Equal(cCancelRequestFriendRequest.StateSnsStatusFriend, Withdraw(asked));
			}
		}

		// Alice ends the friendship: Bob leaves her list at once, and she leaves his.
		[Fact]
		public void ReleasedFriendLeavesBothLists()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");
				MakeFriends(alice);
				cUserInfo friend = FriendList(eFriendStatus.Friend).Single();

				Assert.Equal(cAPIModuleRequest<FriendRelease>.StateSuccess, Release(friend));

				Assert.Empty(cFriendManager.MakeUserList(eFriendStatus.Friend));
				bob.LogIn();
				Assert.Empty(FriendList(eFriendStatus.Friend));
			}
		}

		// A friend that Bob released meanwhile: Alice's release gets SnsDataNotFound.
		[Fact]
		public void ReleaseOfAFormerFriendFindsNoFriendship()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				Player bob = new Player(run, "Bob", "2");
				MakeFriends(alice);
				cUserInfo friend = FriendList(eFriendStatus.Friend).Single();
				bob.LogIn();
				Release(FriendList(eFriendStatus.Friend).Single());
				alice.LogIn();

				Assert.Equal(cFriendReleaseRequest.StateSnsDataNotFound, Release(friend));
			}
		}

		// The request and list screens (cScrFriendRequest, cScrFriendList; their prefabs not written: their bare
		// objects) closed and destroyed no longer hear of the friend data: Bob's list, fetched after his request,
		// ends and holds Alice.
		[Fact]
		public void ClosedFriendScreensNoLongerHearOfTheFriendData()
		{
			using (GameRun run = new GameRun())
			{
				Player alice = new Player(run, "Alice", "0");
				new Player(run, "Bob", "2");
				UnityEngine.GameObject requests = new UnityEngine.GameObject("FriendRequest");
				requests.AddComponent<cScrFriendRequest>();
				UnityEngine.GameObject friends = new UnityEngine.GameObject("FriendList");
				friends.AddComponent<cScrFriendList>();
				UnityEngine.Object.Destroy(requests);
				UnityEngine.Object.Destroy(friends);
				Assert.True(GameRun.RunUntil(() => requests == null && friends == null));

				Assert.Equal(cAPIModuleRequest<RequestFriend>.StateSuccess, RequestFriend(alice));
				Assert.Equal(alice.GameUserId, FriendList(eFriendStatus.Request).Single().GameUserId);
			}
		}
	}
}
