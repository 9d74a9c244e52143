using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace BookCommunityClient.AuthWS
{
	// Members made through the running service, with the password sent as the client's login sends it.
	static class Member
	{
		// Forms the tests make would otherwise install their synchronization context on the test thread, and a
		// later call there would wait for it while no message loop runs.
		static Member() { System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false; }

		public static string Hash(string password) => BitConverter.ToString(MD5.Create().ComputeHash(Encoding.Unicode.GetBytes(password)));

		public static UserInformation New()
		{
			UserInformation u = new UserInformation { UserName = "m" + Guid.NewGuid().ToString("N").Substring(0, 12), RealName = "张三", Password = Hash("pw"), Email = "a@b.c", Credit = 3 };
			u.ID = new AuthService().InsertUser(u);
			return u;
		}

		public static string Login(UserInformation u, string password = "pw") => new AuthService().GetAuthorizationTicket(u.UserName, Hash(password));
	}

	public class AuthServiceTests
	{
		[Fact]
		public void InsertUser_GivesNewIdAndTheMemberCanLogIn_TakenUserNameGivesZero()
		{
			UserInformation u = Member.New();
			Assert.True(u.ID > 0);
			Assert.NotNull(Member.Login(u));
			Assert.Equal(0, new AuthService().InsertUser(u));
		}

		[Fact]
		public void GetAuthorizationTicket_RightPasswordGivesTicket_WrongGivesNull()
		{
			UserInformation u = Member.New();
			Assert.False(string.IsNullOrEmpty(Member.Login(u)));
			Assert.Null(Member.Login(u, "wrong"));
			Assert.Null(new AuthService().GetAuthorizationTicket("nobody" + Guid.NewGuid().ToString("N"), Member.Hash("pw")));
		}

		[Fact]
		public void GetUserInfo_GivesTheTicketsMember_BadTicketGivesNull()
		{
			UserInformation u = Member.New();
			UserInformation got = new AuthService().GetUserInfo(Member.Login(u));
			Assert.Equal(u.ID, got.ID);
			Assert.Equal(u.UserName, got.UserName);
			Assert.Equal("张三", got.RealName);
			Assert.Equal("a@b.c", got.Email);
			Assert.Equal(3, got.Credit);
			Assert.Null(new AuthService().GetUserInfo(null));
			Assert.Null(new AuthService().GetUserInfo("not-a-ticket"));
		}

		[Fact]
		public void ChangePassword_NewPasswordLogsIn_OldNoLonger()
		{
			UserInformation u = Member.New();
			u.Password = Member.Hash("new");
			Assert.Equal(u.UserName, new AuthService().ChangePassword(Member.Login(u), u).UserName);
			Assert.NotNull(Member.Login(u, "new"));
			Assert.Null(Member.Login(u));
			Assert.Null(new AuthService().ChangePassword("not-a-ticket", u));
		}
	}
}
