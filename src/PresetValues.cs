using RenveTor;

/// <summary>
/// Tuning presets per model size and flight style, applied to the live Axon model.
/// </summary>
public class PresetValues : SingletonComponentSelf<PresetValues>
{
    // one row per model size (SMALL, MEDIUM, LARGE) x flight style (Scale, Sport, Racing):
    // head gain, head agility, tail gain, tail agility, tail P gain, tail D gain
    private static readonly int[,] PRESETS =
    {
        { 45, 40, 50, 40, 45, 20 }, { 50, 55, 55, 55, 50, 25 }, { 55, 70, 60, 70, 55, 30 },
        { 50, 35, 55, 35, 50, 20 }, { 55, 50, 60, 50, 55, 25 }, { 60, 65, 65, 65, 60, 30 },
        { 55, 30, 60, 30, 55, 20 }, { 60, 45, 65, 45, 60, 25 }, { 65, 60, 70, 60, 65, 30 },
    };

    public void Set(AxonModel.AxonModelSize modelSize, AxonModel.AxonFlightStyle flightStyle)
    {
        int row = (int)modelSize * 3 + (int)flightStyle;
        AxonModel model = SingletonComponent<AppController>.instance.AxonModel;
        model.Bank3HeadGain = PRESETS[row, 0];
        model.Bank1HeadAgility = model.Bank2HeadAgility = model.Bank3HeadAgility = PRESETS[row, 1];
        model.Bank1TailGain = model.Bank2TailGain = model.Bank3TailGain = PRESETS[row, 2];
        model.Bank1TailAgility = model.Bank2TailAgility = model.Bank3TailAgility = PRESETS[row, 3];
        model.Bank1TailPGain = model.Bank2TailPGain = model.Bank3TailPGain = PRESETS[row, 4];
        model.Bank1TailDGain = model.Bank2TailDGain = model.Bank3TailDGain = PRESETS[row, 5];
    }
}
