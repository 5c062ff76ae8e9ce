internal sealed partial class _SmallBasicProgram
{
	/// <summary>
	/// Folder the program runs from. Paths in the block and player image settings that start with a
	/// single backslash are joined onto it, and the world file path is built from it.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive dir;
	static Microsoft.SmallBasic.Library.Primitive appver;
	static Microsoft.SmallBasic.Library.Primitive appnom;
	static Microsoft.SmallBasic.Library.Primitive apptit;
	static Microsoft.SmallBasic.Library.Primitive cpos;
	/// <summary>
	/// Starts empty. Like most fields here, it is a Small Basic value that can hold a number, a
	/// "True"/"False" text or a "key=value;" array.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive map;
	static Microsoft.SmallBasic.Library.Primitive lbut;
	static Microsoft.SmallBasic.Library.Primitive worldp;
	static Microsoft.SmallBasic.Library.Primitive world;
	static Microsoft.SmallBasic.Library.Primitive gui;
	static Microsoft.SmallBasic.Library.Primitive cgui;
	static Microsoft.SmallBasic.Library.Primitive ingame;
	/// <summary>
	/// Block registry keyed by block id. Each entry is a nested array with "placement", "image" and
	/// "gravity" keys. initgr fills it and turns its relative image paths into full paths.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive blocktypes;
	static Microsoft.SmallBasic.Library.Primitive gwlkey;
	static Microsoft.SmallBasic.Library.Primitive saveworld;
	static Microsoft.SmallBasic.Library.Primitive playerrenderdata;
	static Microsoft.SmallBasic.Library.Primitive renderreg;
	/// <summary>
	/// Maps each image path that has been loaded to the ImageList handle returned for it, so every
	/// file is loaded once and can be found by its path.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive imglstreg;
	static Microsoft.SmallBasic.Library.Primitive nextrenderarr;
	static Microsoft.SmallBasic.Library.Primitive keydata;
	static Microsoft.SmallBasic.Library.Primitive lpos;
	/// <summary>
	/// Generation layers stored under numeric keys starting at 1. Each entry is a record with name,
	/// block, start, end, weight, order and altblock keys, built in cgenlayer first.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive layergen;
	static Microsoft.SmallBasic.Library.Primitive layergenerator;
	static Microsoft.SmallBasic.Library.Primitive toend;
	static Microsoft.SmallBasic.Library.Primitive pausenow;
	static Microsoft.SmallBasic.Library.Primitive skipnow;
	static Microsoft.SmallBasic.Library.Primitive heldblock;
	static Microsoft.SmallBasic.Library.Primitive heldblockobj;
	static Microsoft.SmallBasic.Library.Primitive heldbackobj;
	static Microsoft.SmallBasic.Library.Primitive heldshown;
	static Microsoft.SmallBasic.Library.Primitive heldpos;
	static Microsoft.SmallBasic.Library.Primitive heldlm;
	static Microsoft.SmallBasic.Library.Primitive editblockpos;
	static Microsoft.SmallBasic.Library.Primitive newblock;
	static Microsoft.SmallBasic.Library.Primitive mineblockpos;
	static Microsoft.SmallBasic.Library.Primitive placeblockpos;
	static Microsoft.SmallBasic.Library.Primitive useheld;
	static Microsoft.SmallBasic.Library.Primitive autosave;
	/// <summary>
	/// Lookup array that gives the opposite of a boolean text. Indexing it with "True" returns
	/// "False", and the other way round.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive @not;
	static Microsoft.SmallBasic.Library.Primitive sptxt;
	/// <summary>
	/// Scratch record for building one generation layer before it is copied into layergen. It is
	/// cleared afterwards so the next layer starts with no keys left over.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive cgenlayer;
	static Microsoft.SmallBasic.Library.Primitive bttmp;
	/// <summary>
	/// Loop counter for the image-loading loop in initgr. It indexes bttmp, not blocktypes
	/// directly.
	/// </summary>
	static Microsoft.SmallBasic.Library.Primitive i_img_ll;
	static Microsoft.SmallBasic.Library.Primitive cactions;
	static Microsoft.SmallBasic.Library.Primitive lastkeydown;
	static Microsoft.SmallBasic.Library.Primitive lastkeyup;
	static Microsoft.SmallBasic.Library.Primitive butd;
	static Microsoft.SmallBasic.Library.Primitive chkdel;
	static Microsoft.SmallBasic.Library.Primitive files;
	static Microsoft.SmallBasic.Library.Primitive i_filelod;
	static Microsoft.SmallBasic.Library.Primitive cfile;
	static Microsoft.SmallBasic.Library.Primitive blockfile;
	static Microsoft.SmallBasic.Library.Primitive blockfileindx;
	static Microsoft.SmallBasic.Library.Primitive j_filelod;
	static Microsoft.SmallBasic.Library.Primitive genfile;
	static Microsoft.SmallBasic.Library.Primitive genfileindx;
	static Microsoft.SmallBasic.Library.Primitive plyfile;
	static Microsoft.SmallBasic.Library.Primitive clayer;
	static Microsoft.SmallBasic.Library.Primitive clayertmp;
	static Microsoft.SmallBasic.Library.Primitive i_gen_1_i;
	static Microsoft.SmallBasic.Library.Primitive layergenerator_indx;
	static Microsoft.SmallBasic.Library.Primitive clayerorderset;
	static Microsoft.SmallBasic.Library.Primitive i_gen_1_j;
	static Microsoft.SmallBasic.Library.Primitive i_gen;
	static Microsoft.SmallBasic.Library.Primitive j_gen;
	static Microsoft.SmallBasic.Library.Primitive k_gen;
	static Microsoft.SmallBasic.Library.Primitive gendonereg;
	static Microsoft.SmallBasic.Library.Primitive i_gen_i;
	static Microsoft.SmallBasic.Library.Primitive i_render;
	static Microsoft.SmallBasic.Library.Primitive i_render_x;
	static Microsoft.SmallBasic.Library.Primitive i_render_y;
	static Microsoft.SmallBasic.Library.Primitive obc;
	static Microsoft.SmallBasic.Library.Primitive opc;
	static Microsoft.SmallBasic.Library.Primitive renderobjreg;
	static Microsoft.SmallBasic.Library.Primitive i;
	static Microsoft.SmallBasic.Library.Primitive act_i;
	static Microsoft.SmallBasic.Library.Primitive cactnom;
	static Microsoft.SmallBasic.Library.Primitive cactargs;
	static Microsoft.SmallBasic.Library.Primitive testcon1;
	static Microsoft.SmallBasic.Library.Primitive testcon2;
	static Microsoft.SmallBasic.Library.Primitive tmpblockpos;
	static Microsoft.SmallBasic.Library.Primitive blockedit_x;
	static Microsoft.SmallBasic.Library.Primitive blockedit_y;
	static Microsoft.SmallBasic.Library.Primitive blockmine_x;
	static Microsoft.SmallBasic.Library.Primitive blockmine_y;
	static Microsoft.SmallBasic.Library.Primitive minedblock;
	static Microsoft.SmallBasic.Library.Primitive blockplace_x;
	static Microsoft.SmallBasic.Library.Primitive blockplace_y;
	/// <summary>
	/// Starts the Small Basic runtime, sets every global to its starting value, then calls init and
	/// runtime in that order and ends the program. init has to run first because it fills the block
	/// registry, the generation layers and the image list.
	/// </summary>
	static internal void _Main()
	{
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();

		dir = Microsoft.SmallBasic.Library.Program.Directory;
		appver = "1.0";
		appnom = "The Block Game";
		// Joins the name, a space and the version into the window title. With the values above
		// this gives "The Block Game 1.0".
		apptit = Microsoft.SmallBasic.Library.Text.Append(appnom + (Microsoft.SmallBasic.Library.Primitive)" ", appver);
		cpos = "";
		map = "";
		lbut = "";
		// World file path in the program folder. A program folder of C:\Game gives
		// C:\Game\world.wld.
		worldp = dir + (Microsoft.SmallBasic.Library.Primitive)"\\world.wld";
		world = "";
		gui = "";
		cgui = 0;
		// Flags are stored as the texts "True" and "False", not as C# bools. The checks in this
		// class compare against those texts.
		ingame = "False";
		blocktypes = "";
		gwlkey = "";
		saveworld = "False";
		playerrenderdata = "";
		renderreg = "";
		imglstreg = "";
		nextrenderarr = "";
		keydata = "";
		// Last position of rendering capacity
lpos = "";
		layergen = "";
		layergenerator = "";
		// TEMP
toend = "False";
		pausenow = "False";
		skipnow = "False";
		heldblock = "";
		heldblockobj = "";
		heldbackobj = "";
		heldshown = "";
		heldpos = "";
		heldlm = 0;
		editblockpos = "";
		// used in renderer to load the block in edit mode when ur not sending anything
newblock = "";
		// A BLOCK POSITION THAT THE PLAYER WANT TO MINE
mineblockpos = "";
		// A BLOCK POSITION THAT THE PLAYER WANT TO PLACE
placeblockpos = "";
		useheld = "";
		autosave = "False";
		// The semicolon-separated text is a two-entry Small Basic array literal, not a plain
		// string. Each key maps to its opposite.
		@not = "True=False;False=True;";
		
		// init sets up the window and the registries, and runtime then takes over. Calling them
		// the other way round would leave blocktypes and imglstreg empty.
		init();
		runtime();
		Microsoft.SmallBasic.Library.Program.End();
			Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}
	
	// INIT FUNCTIONS SETTING EVERYTUNG UP
	static internal void init()
	{
		// Opens a fixed-size 850 by 480 grey window and sets a large bold red Consolas font, which
		// is used for the splash text added next.
		Microsoft.SmallBasic.Library.GraphicsWindow.Show();
		Microsoft.SmallBasic.Library.GraphicsWindow.Title = apptit;
		Microsoft.SmallBasic.Library.GraphicsWindow.CanResize = "False";
		Microsoft.SmallBasic.Library.GraphicsWindow.Width = (Microsoft.SmallBasic.Library.Primitive)850;
		Microsoft.SmallBasic.Library.GraphicsWindow.Height = (Microsoft.SmallBasic.Library.Primitive)480;
		Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = "Gray";
		Microsoft.SmallBasic.Library.GraphicsWindow.FontName = "Consolas";
		Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive)72;
		Microsoft.SmallBasic.Library.GraphicsWindow.FontBold = "True";
		Microsoft.SmallBasic.Library.GraphicsWindow.PenColor = "Red";
		Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Red";
		// Splash text shape. It stays visible while initgr and initrunner run, and is hidden at
		// the end of init.
		sptxt = Microsoft.SmallBasic.Library.Shapes.AddText("Quill Forge");
		// setting position of sptxt shaep on center of screen
Microsoft.SmallBasic.Library.Shapes.Move(sptxt, (Microsoft.SmallBasic.Library.Primitive)850 / (Microsoft.SmallBasic.Library.Primitive)5, (Microsoft.SmallBasic.Library.Primitive)480 / (Microsoft.SmallBasic.Library.Primitive)3);

		// Each 500 ms pause keeps the splash on screen. Together they add about one second before
		// the splash is hidden, on top of the time the two setup calls take.
		Microsoft.SmallBasic.Library.Program.Delay((Microsoft.SmallBasic.Library.Primitive)500);
		initgr();
		Microsoft.SmallBasic.Library.Program.Delay((Microsoft.SmallBasic.Library.Primitive)500);
		initrunner();
		// The splash is hidden only after both setup steps have returned.
		Microsoft.SmallBasic.Library.Shapes.HideShape(sptxt);
		}

		// run this at the start for block register , render register and gen layer register etc.
		static internal void initgr()
			{
				// If this cannot be found in any other file
// we use the data stored here.
// 
// CAUTION: When opening an existing or creating a world we increment the 
// whole block world by one.
// 
// NO VALID BLOCK ID CAN BE INT. NO STRING USED IN BY RUNNER ARE OK
blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"placement"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");
				// Nested write in Small Basic: read blocktypes["air"], set its "image" key, then
				// store the changed entry back under "air". The previous line used the same
				// pattern for "placement", so all three keys end up in one record. "img:" values
				// are colour specs, not files.
				blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"img:#ffffff", Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"image"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");
				// A third key is added to the same air record. Air gets gravity 1.
				blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)1, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"gravity"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");

				// Builds the default layer "air_gen". It fills positions 1 to 30 with air, with
				// weight 0, order 0 and air as its alternate block.
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air_gen", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"name");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"block");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)1, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"start");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)30, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"end");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"weight");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"order");
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"altblock");
				// Copies the finished record into layergen under key 1. Reusing cgenlayer for
				// another layer without clearing it on the next line would carry these keys over.
				layergen = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(cgenlayer, layergen, (Microsoft.SmallBasic.Library.Primitive)1);
				cgenlayer = "";
				// The render register when called the renderer will check this register for if this block needs to render if not hide it.
playerrenderdata = "";

				// Tells program to load playerdat.ply ig.
initgame();
				// If playerrenderdata is still empty after initgame, the player falls back to a
				// plain colour instead of an image file.
				if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(playerrenderdata == (Microsoft.SmallBasic.Library.Primitive)""))
				{

					playerrenderdata = "img:#18C4D1";
				}
				// Values starting with "img:" describe a colour and are never loaded as files. Any
				// other value is treated as an image path.
				if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"img:") != "True"))
				{

					// A path starting with exactly one backslash is taken as relative to the
					// program folder, so "\player.png" becomes the program folder plus
					// "\player.png". Paths starting with two backslashes, or with no backslash,
					// are left unchanged.
					if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"\\"), Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"\\\\") != "True")))
					{

						playerrenderdata = dir + (Microsoft.SmallBasic.Library.Primitive)playerrenderdata;
					}
					// The image is stored under its final full path, so the player image uses the
					// same path-keyed cache as the block images.
					imglstreg = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.ImageList.LoadImage(playerrenderdata), imglstreg, playerrenderdata);
				}

				//  The for i = loop
bttmp = Microsoft.SmallBasic.Library.Array.GetAllIndices(blocktypes);
				//  ^
//  |
//  loop to load all the images at the start
i_img_ll = (Microsoft.SmallBasic.Library.Primitive)1;
				// bttmp maps the keys 1..n to the block ids, which lets a counting loop walk a
				// registry keyed by text. With only air registered, the loop runs once with
				// bttmp[1] = "air".
				while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i_img_ll <= Microsoft.SmallBasic.Library.Array.GetItemCount(blocktypes)))
				{

					// Like the player image, a block whose image is an "img:" colour is skipped,
					// so air's "img:#ffffff" is never passed to LoadImage.
					if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"img:") != "True"))
					{

						// Same single-backslash rule as for the player image. Only paths starting
						// with one backslash get the program folder put in front.
						if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"\\"), Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"\\\\") != "True")))
						{

							// Writes the full path back into that block's "image" key. This way
							// the LoadImage call and the imglstreg key below both use the resolved
							// path, and later lookups by a block's image value find the loaded
							// handle.
							blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(dir + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll));
						}
						// Load the image
imglstreg = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.ImageList.LoadImage(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image")), imglstreg, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"));
					}
					// increment loop
i_img_ll = i_img_ll + (Microsoft.SmallBasic.Library.Primitive)1;
				}
				// Resets the working variables used later in the program. Counters and coordinates
				// start at 0, while texts and arrays start empty.
				cactions = "";
				lastkeydown = "";
				lastkeyup = "";
				butd = 0;
				chkdel = "";
				files = "";
				i_filelod = "";
				cfile = "";
				blockfile = "";
				blockfileindx = "";
				j_filelod = "";
				genfile = "";
				genfileindx = "";
				plyfile = "";
				clayer = "";
				clayertmp = "";
				layergenerator_indx = "";
				clayerorderset = 0;
				gendonereg = "";
				// i_gen starts at 1 while j_gen and k_gen start at 0.
				i_gen = 1;
				j_gen = 0;
				k_gen = 0;
				i_gen_1_i = 0;
				i_gen_1_j = 0;
				obc = 0;
				opc = "";
				renderobjreg = "";
				i_render = 0;
				i_render_x = 0;
				i_render_y = 0;
				i = 0;
				act_i = 0;

				// bttmp is only needed for the image loop above, so it is emptied once that loop
				// is done.
				bttmp = "";
				testcon1 = "";
				//  ^
//  |
//  tmp action name
cactnom = "";
				//   ^
//   |
//   tmp args
cactargs = "";
				// testcon2 starts as a number, while testcon1 starts as an empty text.
				testcon2 = 0;
				// TMP VALUES TO HANDLE TRANSITION IN NBM BETWEEN CUSTOM POSITIONS AND GUI POSITIONS
tmpblockpos = "";
				// Edit, mine and place coordinates all start at 0, like minedblock, until a
				// position is set.
				blockedit_x = 0;
				blockedit_y = 0;
				blockmine_x = 0;
				blockmine_y = 0;
				minedblock = 0;
				blockplace_x = 0;
				blockplace_y = 0;
			}
}
