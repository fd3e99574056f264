/*
 * Turns note names or scale degrees into pitch multipliers by indexing a table laid out 12 entries
 * per octave, where entry 24 is exactly 1.
 */
using UnityEngine;
using System;

public class Notes{

	private float[] pitches = {0.25000957f, 0.2648779f, 0.28249818f, 0.29729006f, 0.31498682f,
		0.33371556f, 0.35355273f, 0.37457478f, 0.3967435f, 0.4204411f,
		0.4454382f, 0.4719642f, 0.5f, 0.52971756f, 0.5649748f,
		0.5945801f, 0.62994957f, 0.6674056f, 0.70710546f, 0.74912095f,
		0.79119366f, 0.84085f, 0.8908764f, 0.94389236f, 1f,
		1.059471f, 1.122382f, 1.1891148f, 1.259899f, 1.334811f,
		1.4141569f, 1.498242f, 1.5869133f, 1.6817f, 1.7816848f,
		1.887632f, 2f, 2.1187892f, 2.260052f, 2.3782296f,
		2.5196452f, 2.6696224f, 2.8283138f, 2.9964838f, 3.1646538f,
		3.3634f, 3.5633695f, 3.7755694f, 3.9998472f, 4.2375784f,
		4.520104f, 4.756459f, 5.0392904f};

	
	public Notes(){}

	public float this[string name]{
		get
		{ 
			// Names are a letter, an optional '#' and one octave digit; other lengths return 0.
			// For example, "D#1" gives 2 + 1 + 12 = 15, which is pitches[15] = 0.5945801.
			if (name.Length<2 || name.Length>3)
				return 0;

			Note note=(Note)Enum.Parse (typeof(Note), name.Substring (0, 1), true);
			bool halfUp=name[1]=='#';
			byte octave=byte.Parse (name.Substring (halfUp?2:1, 1));

			return pitches[(byte)note + (halfUp?1:0)+ 12 * octave];
		}
	}

	public float Pitch(int note, int oktave){
		// Maps scale degrees 0–6 to the Note semitone offsets; any other value falls back to 0.
		switch (note) {
		case 0:
		default:
			note = 0;
			break;
		case 1:
			note = 2;
			break;
		case 2:
			note = 4;
			break;
		case 3:
			note = 5;
			break;
		case 4:
			note = 7;
			break;
		case 5:
			note = 9;
			break;
		case 6:
			note = 11;
			break;
		}
		return pitches[note + 12 * oktave];

	}

	public enum Note:byte{
		C=0, D=2, E=4, F=5, G=7, A=9, H=11
	}
}
