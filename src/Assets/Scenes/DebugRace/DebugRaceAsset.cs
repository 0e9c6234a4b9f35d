/*
 * Holds the settings for a debug race: the player car, an opponent, the race distance and an
 * optional recorded replay for the opponent. SetFromSerializedReplay fills the replay and builds
 * an opponent from it. CreateRaceData turns the asset into RaceData for a race. ClearReplay
 * switches the replay off again.
 */
using MIVEFEN.LitJson;
using UnityEngine;

public class DebugRaceAsset : ScriptableObject {
    public RaceDistance raceDistance;

    [Header("Player")]
    public CarParams playerCarParams;
    [Space(10f)]
    public bool usePlayerColorOverride;
    public CarColorPreset playerColorOverride;

    [Header("Opponent")]
    public Opponent opponent;
    [Space(10f)]
    public bool useOpponentColorOverride;
    public CarColorPreset opponentColorOverride;

    [Header("Replay")]
    public SimCarReplay replay;
    public bool replayValid;

    public void RefreshForRaceTimestep(FInt timestep) {
        if (replay != null) {
            replay.RefreshInputTimes(timestep);
        }
    }

    public RaceData CreateRaceData() {
        // Starts from the Clone() of the tier 1 Rookie race, then replaces its opponent and
        // distance with this asset's values.
        RaceData raceData = RaceManager.Instance.GetTierData(1).zoneRaceGroup.GetRace(ZoneRaceData.Rank.Rookie).Clone();
        raceData.opponent = opponent.Clone();
        raceData.distance = raceDistance;

        // The target time comes from the replay only when it parsed and the opponent is set to
        // drive it.
        if (replayValid && opponent.useReplay) {
            raceData.targetTime = replay.time;
        }

        return raceData;
    }

    public void SetFromSerializedReplay(string replayString) {
        try {
            replay = JsonMapper.ToObject<SimCarReplay>(replayString);
            replayValid = true;
            opponent = new Opponent ();
            opponent.carParams = CarParams.FromDescriptor (replay.carDescriptor);
            opponent.name = replay.playerName;
            opponent.rating = 0;
            // Color and decal are refreshed only in play mode.
            if (Application.isPlaying) {
                opponent.RefreshColor ();
                opponent.RefreshDecal ();
            }
            opponent.replayInputFrames = replay.inputs;
            opponent.useReplay = true;
        } catch {
            ClearReplay ();
        }
    }

    public void ClearReplay() {
        this.replayValid = false;
        this.opponent.useReplay = false;
    }
}
