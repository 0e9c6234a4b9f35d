using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using MIVEFEN.LitJson;

[Serializable]
public class SimCarReplay {
    public int version;
    public CarDescriptor carDescriptor;

    [XmlArrayItem("ifr")]
    public CarInputFrame[] inputs;
    public int time;
    public int rating;
    public RaceDistance raceDistance;

    public string playerName;

    /// <summary>
    /// Frame time is frame index times step. For example, frame 30 with a step of 0.02 gives 0.6.
    /// </summary>
    public void RefreshInputTimes(FInt timeStep) {
        foreach (CarInputFrame frame in inputs) {
            frame.frameTime = frame.frame * timeStep;
        }
    }

    //This must be done after a successfull race (this results in a valid set of inputs for a player who has won the race)
    public void EnsureValid() {
        List<CarInputFrame> framesList = new List<CarInputFrame>();

        //Add neutral frames after gear shifts, to make sure players who didn't make a shift on their own don't lose
        for(int i=0; i < inputs.Length; i++) {
            CarInputFrame frame = inputs [i];
            // A shift frame not directly followed by another shift frame gets a default (neutral)
            // frame one frame later. This includes a shift on the last frame.
            if (frame.shift) {
                if (inputs.Length <= i + 1 || !inputs [i + 1].shift) {
                    CarInputFrame neutralFrame = new CarInputFrame ();
                    neutralFrame.frame = frame.frame + 1;
                    framesList.Add (neutralFrame);
                }
            }
        }
        // The neutral frames go in first. The sort then puts every frame back in frame order.
        framesList.AddRange (inputs);
        //Resort
        framesList.Sort((CarInputFrame x, CarInputFrame y) => x.frame.CompareTo(y.frame));

        //Correct nitro false frames issue (frames inbetween nitro start and stop)
        bool nitro = false;
        // Once any frame has nitro set, every later frame is forced to nitro, so nitro never
        // switches off again.
        foreach (CarInputFrame frame in framesList) {
            if (!nitro) {
                nitro = frame.nitro;
            } else {
                frame.nitro = nitro;
            }
        }

        inputs = framesList.ToArray ();
    }

    //This must be done before a saving the replay that needs to be minified
    public void Minify() {
        // Works on a copy and iterates the original array, so removals don't shift the indices
        // checked. Any non-shift frame right after a shift is removed, whether or not EnsureValid
        // added it.
        List<CarInputFrame> framesList = new List<CarInputFrame> (inputs);
        //Remove neutral frames after gear shifts
        for(int i=0; i < inputs.Length; i++) {
            if (i < inputs.Length - 1 && inputs [i].shift && !inputs[i+1].shift) {
                framesList.Remove (inputs [i + 1]);
            }
        }
        inputs = framesList.ToArray ();
    }

    public string ToTSV() {
        // Times are recomputed with the simulation step so the millisecond columns match the race.
        RefreshInputTimes(GameUtils.SimRaceTimestep);
        string tsv = string.Empty;

        // Index of the first shift frame. It is only tested for -1 below.
        int lastShift = Array.FindIndex(inputs, (f) => f.shift);
        int nitroPress = Array.FindIndex(inputs, (f) => f.nitro);

        CarInputFrame[] shiftFrames = Array.FindAll(inputs, (f) => f.shift);
        //Shifts TSV
        if (lastShift >= 0) {
            string[] shifts = new string[shiftFrames.Length];
            for(int i=0; i<shiftFrames.Length; i++) {
                // Frame times are written in milliseconds.
                shifts[i] = (shiftFrames[i].frameTime * 1000).ToString();
            }

            tsv += string.Join(",", shifts);
        }
        tsv += "\t";

        //Formatting shifts in separate columns
        int numColumns = 7;

        // Always exactly seven columns, so later columns stay aligned. Fewer shifts leave empty
        // cells, and shifts past the seventh appear only in the joined column.
        for (int i = 0; i < numColumns; i++) {
            if (i < shiftFrames.Length) {
                tsv += (shiftFrames[i].frameTime * 1000).ToString();
            }
            tsv += "\t";
        }

        //Nitro frame
        if (nitroPress > -1) {
            tsv += (inputs[nitroPress].frameTime * 1000).ToString();
        }
        tsv += "\t";

        //Car descriptor
        tsv += carDescriptor.id + "\t";
        tsv += carDescriptor.upgrades.ToShortString() + "\t";
        tsv += rating + "\t";
        tsv += carDescriptor.colorId + "\t";
        tsv += carDescriptor.decalId + "\t";
        tsv += carDescriptor.decalColorId + "\t";
        tsv += carDescriptor.partGroupId + "\t";
        // Every distance other than Quarter is written as 0.5.
        tsv += (raceDistance == RaceDistance.Quarter ? "0.25" : "0.5") + "\t";
        tsv += playerName + "\t";

        tsv += time;

        return tsv;
    }

    public string ToJson(bool prettyPrint = false) {
        return JsonMapper.ToJson(this, prettyPrint);
    }

    /// <summary>
    /// Returns null on malformed JSON instead of throwing, so callers must check for null.
    /// </summary>
    public static SimCarReplay FromJson(string json) {
        try {
            SimCarReplay replay = JsonMapper.ToObject<SimCarReplay> (json);
            return replay;
        } catch(Exception) {
            return null;
        }
    }

    public string ToShortString() {
        return "[" + playerName + "," + rating + "]";
    }


    static string GetTag() {
        return "[SimCarReplay] ";
    }
}
