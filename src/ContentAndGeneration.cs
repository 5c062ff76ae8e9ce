/*
 * Loads game content from the files in dir, then fills a tile map from layered generator rules.
 * initgame sorts each file by its extension into the block type table (blocktypes), the generator
 * layer list (layergen) or the player render data. generate groups the layers in layergen by their
 * "order" value and writes block names into map[column][row], for columns 1 to 53 and rows up to
 * 30. It needs blocktypes and layergen filled first, so initgame has to run before generate. A
 * cell that a layer leaves unchosen keeps what an earlier layer put there, and only empty cells
 * become "air".
 */
using Microsoft.SmallBasic.Library;

internal sealed partial class _SmallBasicProgram {
	/// <summary>
	/// Extensions are tested in a fixed order: block, then generator, then player. A file that
	/// matches none of them is skipped. layergen is only ever appended to here, so calling initgame
	/// twice would list every generator layer twice.
	/// </summary>
	internal static void initgame() {
		_SmallBasicProgram.files = File.GetFiles(_SmallBasicProgram.dir);
		_SmallBasicProgram.i_filelod = 1;
		while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_filelod <= Array.GetItemCount(_SmallBasicProgram.files))) {
			_SmallBasicProgram.cfile = Primitive.GetArrayValue(_SmallBasicProgram.files, _SmallBasicProgram.i_filelod);
			if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Text.EndsWith(_SmallBasicProgram.cfile, ".b"), Text.EndsWith(_SmallBasicProgram.cfile, ".block")), Text.EndsWith(_SmallBasicProgram.cfile, ".blocks")))) {
				_SmallBasicProgram.blockfile = File.ReadContents(_SmallBasicProgram.cfile);
				_SmallBasicProgram.blockfileindx = Array.GetAllIndices(_SmallBasicProgram.blockfile);
				_SmallBasicProgram.j_filelod = 1;
				while (Primitive.ConvertToBoolean(_SmallBasicProgram.j_filelod <= Array.GetItemCount(_SmallBasicProgram.blockfileindx))) {
					// Copies each key of the block file into blocktypes under the same key. When
					// two block files define the same key, the file read later overwrites the
					// earlier one.
					_SmallBasicProgram.blocktypes = Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.blockfile, Primitive.GetArrayValue(_SmallBasicProgram.blockfileindx, _SmallBasicProgram.j_filelod)), _SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.blockfileindx, _SmallBasicProgram.j_filelod));
					_SmallBasicProgram.j_filelod += 1;
				}
			} else if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Primitive.op_Or(Primitive.op_Or(Text.EndsWith(_SmallBasicProgram.cfile, ".g"), Text.EndsWith(_SmallBasicProgram.cfile, ".gen")), Text.EndsWith(_SmallBasicProgram.cfile, ".gens")), Text.EndsWith(_SmallBasicProgram.cfile, ".generator")), Text.EndsWith(_SmallBasicProgram.cfile, ".generators")))) {
				_SmallBasicProgram.genfile = File.ReadContents(_SmallBasicProgram.cfile);
				_SmallBasicProgram.genfileindx = Array.GetAllIndices(_SmallBasicProgram.genfile);
				_SmallBasicProgram.j_filelod = 1;
				while (Primitive.ConvertToBoolean(_SmallBasicProgram.j_filelod <= Array.GetItemCount(_SmallBasicProgram.genfileindx))) {
					// On an empty layergen, GetItemCount is 0, so both branches write to slot 1.
					// Entries are numbered 1, 2, 3 and so on, in the order files and keys are
					// read.
					if (Primitive.ConvertToBoolean(_SmallBasicProgram.layergen == "")) {
						_SmallBasicProgram.layergen = Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.genfile, Primitive.GetArrayValue(_SmallBasicProgram.genfileindx, _SmallBasicProgram.j_filelod)), _SmallBasicProgram.layergen, 1);
						// The file's key becomes the entry's "name" field. For example, a
						// generator file with keys "dirt" and "stone" read into an empty layergen
						// gives slot 1 named "dirt" and slot 2 named "stone", in the order
						// GetAllIndices yields the keys.
						_SmallBasicProgram.layergen = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.genfileindx, _SmallBasicProgram.j_filelod), Primitive.GetArrayValue(_SmallBasicProgram.layergen, 1), "name"), _SmallBasicProgram.layergen, 1);
					} else {
						_SmallBasicProgram.layergen = Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.genfile, Primitive.GetArrayValue(_SmallBasicProgram.genfileindx, _SmallBasicProgram.j_filelod)), _SmallBasicProgram.layergen, Array.GetItemCount(_SmallBasicProgram.layergen) + 1);
						// After the append, GetItemCount already counts the new entry, so this
						// line addresses the slot that was just written.
						_SmallBasicProgram.layergen = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.genfileindx, _SmallBasicProgram.j_filelod), Primitive.GetArrayValue(_SmallBasicProgram.layergen, Array.GetItemCount(_SmallBasicProgram.layergen)), "name"), _SmallBasicProgram.layergen, Array.GetItemCount(_SmallBasicProgram.layergen));
					}
					_SmallBasicProgram.j_filelod += 1;
				}
			} else if (Primitive.ConvertToBoolean(Primitive.op_Or(Text.EndsWith(_SmallBasicProgram.cfile, ".p"), Text.EndsWith(_SmallBasicProgram.cfile, ".player")))) {
				_SmallBasicProgram.plyfile = File.ReadContents(_SmallBasicProgram.cfile);
				// Each player file replaces playerrenderdata, so the last one processed wins.
				_SmallBasicProgram.playerrenderdata = _SmallBasicProgram.plyfile;
			}
			_SmallBasicProgram.i_filelod += 1;
		}
	}

	internal static void generate() {
		_SmallBasicProgram.layergenerator = "";
		_SmallBasicProgram.clayer = "";
		_SmallBasicProgram.clayertmp = "";
		// First pass: builds layergenerator[order] as a list of the layers that share that "order"
		// value, kept in layergen order.
		_SmallBasicProgram.i_gen_1_i = 1;
		while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen_1_i <= Array.GetItemCount(_SmallBasicProgram.layergen))) {
			_SmallBasicProgram.clayer = Primitive.GetArrayValue(_SmallBasicProgram.layergen, _SmallBasicProgram.i_gen_1_i);
			_SmallBasicProgram.clayertmp = Primitive.GetArrayValue(_SmallBasicProgram.layergenerator, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "order"));
			// The first layer seen for an order starts a new list at 1. Later layers with that
			// order append at count+1.
			if (Primitive.ConvertToBoolean(_SmallBasicProgram.clayertmp == "")) {
				_SmallBasicProgram.clayertmp = Primitive.SetArrayValue(_SmallBasicProgram.clayer, _SmallBasicProgram.clayertmp, 1);
			} else {
				_SmallBasicProgram.clayertmp = Primitive.SetArrayValue(_SmallBasicProgram.clayer, _SmallBasicProgram.clayertmp, Array.GetItemCount(_SmallBasicProgram.clayertmp) + 1);
			}
			_SmallBasicProgram.layergenerator = Primitive.SetArrayValue(_SmallBasicProgram.clayertmp, _SmallBasicProgram.layergenerator, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "order"));
			_SmallBasicProgram.i_gen_1_i += 1;
		}
		// Order groups run in the sequence GetAllIndices returns their keys. Inside a group,
		// layers run in list order, and later layers can overwrite cells.
		_SmallBasicProgram.layergenerator_indx = Array.GetAllIndices(_SmallBasicProgram.layergenerator);
		_SmallBasicProgram.clayer = "";
		_SmallBasicProgram.clayertmp = "";
		_SmallBasicProgram.clayerorderset = "";
		_SmallBasicProgram.i_gen_1_i = 1;
		while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen_1_i <= Array.GetItemCount(_SmallBasicProgram.layergenerator_indx))) {
			_SmallBasicProgram.clayerorderset = Primitive.GetArrayValue(_SmallBasicProgram.layergenerator, Primitive.GetArrayValue(_SmallBasicProgram.layergenerator_indx, _SmallBasicProgram.i_gen_1_i));
			_SmallBasicProgram.i_gen_1_j = 1;
			while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen_1_j <= Array.GetItemCount(_SmallBasicProgram.clayerorderset))) {
				_SmallBasicProgram.clayer = Primitive.GetArrayValue(_SmallBasicProgram.clayerorderset, _SmallBasicProgram.i_gen_1_j);
				// Rows run from the layer's "start" to "end", inclusive.
				_SmallBasicProgram.i_gen = Primitive.GetArrayValue(_SmallBasicProgram.clayer, "start");
				while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen <= Primitive.GetArrayValue(_SmallBasicProgram.clayer, "end"))) {
					// Rows above 30 are never generated, and the break ends this layer's row loop.
					if (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen > 30)) {
						break;
					}
					// Only a layer with a positive weight uses min and max. These bound how many
					// block cells it places in one row.
					if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") > 0)) {
						// A missing min, or one outside 0..53, becomes 0.
						if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "min") == "", Primitive.GetArrayValue(_SmallBasicProgram.clayer, "min") < 0), Primitive.GetArrayValue(_SmallBasicProgram.clayer, "min") > 53))) {
							_SmallBasicProgram.clayer = Primitive.SetArrayValue(0, _SmallBasicProgram.clayer, "min");
						}
						// A missing max, or one outside 1..53, becomes 53, the full row width.
						if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.op_Or(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max") == "", Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max") < 1), Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max") > 53))) {
							_SmallBasicProgram.clayer = Primitive.SetArrayValue(53, _SmallBasicProgram.clayer, "max");
						}
						// Keeps min no larger than max. For example, min 10 and max 4 becomes min
						// 4.
						if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "min") > Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max"))) {
							_SmallBasicProgram.clayer = Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max"), _SmallBasicProgram.clayer, "min");
						}
						// j_gen counts the placements still required, and k_gen counts the
						// placements still allowed, in this row.
						_SmallBasicProgram.j_gen = Primitive.GetArrayValue(_SmallBasicProgram.clayer, "min");
						_SmallBasicProgram.k_gen = Primitive.GetArrayValue(_SmallBasicProgram.clayer, "max");
					} else {
						_SmallBasicProgram.j_gen = 0;
						_SmallBasicProgram.k_gen = 0;
					}
					// gendonereg marks columns that already got the block in the current row. It
					// is reset for every row.
					_SmallBasicProgram.gendonereg = "";
					// With no minimum, a single pass over the 53 columns is enough.
					if (Primitive.ConvertToBoolean(_SmallBasicProgram.j_gen == 0)) {
						_SmallBasicProgram.i_gen_i = 1;
						while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen_i <= 53)) {
							// A weight below 1, or a missing weight, places the block in every
							// column of the row.
							if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") < 1, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") == ""))) {
								// A block name that is not a key in blocktypes is written as "air"
								// instead.
								if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block")) != "")) {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								} else {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								}
								_SmallBasicProgram.j_gen -= 1;
								_SmallBasicProgram.k_gen -= 1;
							} else if (Primitive.ConvertToBoolean(Primitive.op_And(Math.GetRandomNumber(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight")) == Math.Ceiling(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") / 2), _SmallBasicProgram.k_gen > 0))) {
								if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block")) != "")) {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								} else {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								}
								_SmallBasicProgram.j_gen -= 1;
								_SmallBasicProgram.k_gen -= 1;
							} else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "altblock")) != "")) {
								_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "altblock"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
							} else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen) == "")) {
								_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
							}
							_SmallBasicProgram.i_gen_i += 1;
						}
					} else {
						// Sweeps all 53 columns repeatedly until at least min blocks are placed. A
						// sweep that reaches min still runs to column 53 and may place more, up to
						// k_gen. For example, with min 2, max 5 and weight 4, sweeps repeat until
						// two hits, and the row ends with 2 to 5 blocks.
						while (Primitive.ConvertToBoolean(_SmallBasicProgram.j_gen > 0)) {
							_SmallBasicProgram.i_gen_i = 1;
							while (Primitive.ConvertToBoolean(_SmallBasicProgram.i_gen_i <= 53)) {
								if (Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") < 1, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") == ""))) {
									if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block")) != "")) {
										_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
									} else {
										_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
									}
									_SmallBasicProgram.gendonereg = Primitive.SetArrayValue("True", _SmallBasicProgram.gendonereg, _SmallBasicProgram.i_gen_i);
									_SmallBasicProgram.j_gen -= 1;
									_SmallBasicProgram.k_gen -= 1;
								} else if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(Math.GetRandomNumber(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight")) == Math.Ceiling(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "weight") / 2), _SmallBasicProgram.k_gen > 0), Primitive.GetArrayValue(_SmallBasicProgram.gendonereg, _SmallBasicProgram.i_gen_i) != "True"))) {
									if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block")) != "")) {
										_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "block"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
									} else {
										_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
									}
									_SmallBasicProgram.gendonereg = Primitive.SetArrayValue("True", _SmallBasicProgram.gendonereg, _SmallBasicProgram.i_gen_i);
									_SmallBasicProgram.j_gen -= 1;
									_SmallBasicProgram.k_gen -= 1;
								} else if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.GetArrayValue(_SmallBasicProgram.blocktypes, Primitive.GetArrayValue(_SmallBasicProgram.clayer, "altblock")) != "", Primitive.GetArrayValue(_SmallBasicProgram.gendonereg, _SmallBasicProgram.i_gen_i) != "True"))) {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.clayer, "altblock"), Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								} else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen) == "")) {
									_SmallBasicProgram.map = Primitive.SetArrayValue(Primitive.SetArrayValue("air", Primitive.GetArrayValue(_SmallBasicProgram.map, _SmallBasicProgram.i_gen_i), _SmallBasicProgram.i_gen), _SmallBasicProgram.map, _SmallBasicProgram.i_gen_i);
								}
								_SmallBasicProgram.i_gen_i += 1;
							}
						}
					}
					_SmallBasicProgram.i_gen += 1;
				}
				_SmallBasicProgram.i_gen_1_j += 1;
			}
			_SmallBasicProgram.i_gen_1_i += 1;
		}
	}
}
