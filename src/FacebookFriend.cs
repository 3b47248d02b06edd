/*
 * Represents a friend known by an external id and a name, with a list of FriendTime entries that
 * pair a challenge id with a recorded time; GameManager.FacebookFriends holds these.
 */
using System.Collections.Generic;

public class FacebookFriend {

    private string facebookId;
    private string name;
    private List<FriendTime> times;

    /// <summary>
    /// One recorded time for one challenge; the list does not stop two entries from sharing a
    /// challenge id.
    /// </summary>
    public class FriendTime {
        private int challengeId;
        private float time;

        public FriendTime(int _challengeId, float _time) {
            challengeId = _challengeId;
            time = _time;
        }

        public int ChallengeId {
            get { return challengeId; }
            set { challengeId = value; }
        }

        public float Time {
            get { return time; }
            set { time = value; }
        }

    }

    public FacebookFriend(string _facebookId, string _name) {
        facebookId = _facebookId;
        name = _name;
        // Starts as an empty list rather than null, so callers can add times right after
        // construction.
        times = new List<FriendTime>();
    }

    public string FacebookId {
        get { return facebookId; }
        set { facebookId = value; }
    }

    public string Name {
        get { return name; }
        set { name = value; }
    }

    public List<FriendTime> Times {
        get { return times; }
        set { times = value; }
    }
}
