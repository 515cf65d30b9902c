/*
 * Round-trips a ranklist response with a user list and a single user through encode, pack and
 * unpack. It checks that the bytes re-encode the same and that negative values, values past 32
 * bits, non-ASCII text and an empty name survive.
 */
using System.Collections.Generic;
using Sproto.V2;
using SprotoType;
using Xunit;

public class SprotoTests {

	static user User(long id, string name, long cup, long coin){
		return new user { userid = id, name = name, nation = "Ünïcode", cup = cup, coin = coin, diamond = 40000, battle_score_top = "3 - 12", battle_goal_diff = -7 };
	}

	[Fact]
	public void NestedMessageSurvivesEncodeAndPacking(){
		var sent = new get_ranklist.response {
			users = new List<user> { User(2, "a", -1, 0), User(3, "", 15, 5000000000) },
			userinfo = User(4, "me", -40000, -5000000000),
		};
		byte[] bytes = sent.encode();
		byte[] packed = SprotoPack.pack(bytes);
		var got = new get_ranklist.response(SprotoPack.unpack(packed, 0, packed.Length));

		// Equal bytes mean decoding dropped no field; HasRank stays false because rank was never
		// set.
		Assert.Equal(bytes, got.encode());
		Assert.Equal(2, got.users.Count);
		Assert.Equal(-1, got.users[0].cup);
		Assert.Equal(5000000000, got.users[1].coin);
		Assert.Equal("Ünïcode", got.users[1].nation);
		Assert.Equal(-5000000000, got.userinfo.coin);
		Assert.Equal("3 - 12", got.userinfo.battle_score_top);
		Assert.False(got.userinfo.HasRank);
	}
}
