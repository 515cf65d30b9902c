/*
 * Bundles a game type, a level and a role for starting a match.
 */
using UnityEngine;
using ActiveStore;

public class MatchParms
{
    public int game_type;
    public int game_level;

    public Role ro;
}
