internal sealed partial class _SmallBasicProgram
{
	static Microsoft.SmallBasic.Library.Primitive dir;
	static Microsoft.SmallBasic.Library.Primitive appver;
	static Microsoft.SmallBasic.Library.Primitive appnom;
	static Microsoft.SmallBasic.Library.Primitive apptit;
	static Microsoft.SmallBasic.Library.Primitive cpos;
	static Microsoft.SmallBasic.Library.Primitive map;
	static Microsoft.SmallBasic.Library.Primitive lbut;
	static Microsoft.SmallBasic.Library.Primitive worldp;
	static Microsoft.SmallBasic.Library.Primitive world;
	static Microsoft.SmallBasic.Library.Primitive gui;
	static Microsoft.SmallBasic.Library.Primitive cgui;
	static Microsoft.SmallBasic.Library.Primitive ingame;
	static Microsoft.SmallBasic.Library.Primitive blocktypes;
	static Microsoft.SmallBasic.Library.Primitive gwlkey;
	static Microsoft.SmallBasic.Library.Primitive saveworld;
	static Microsoft.SmallBasic.Library.Primitive playerrenderdata;
	static Microsoft.SmallBasic.Library.Primitive renderreg;
	static Microsoft.SmallBasic.Library.Primitive imglstreg;
	static Microsoft.SmallBasic.Library.Primitive nextrenderarr;
	static Microsoft.SmallBasic.Library.Primitive keydata;
	static Microsoft.SmallBasic.Library.Primitive lpos;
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
	static Microsoft.SmallBasic.Library.Primitive @not;
	static Microsoft.SmallBasic.Library.Primitive sptxt;
	static Microsoft.SmallBasic.Library.Primitive cgenlayer;
	static Microsoft.SmallBasic.Library.Primitive bttmp;
	static Microsoft.SmallBasic.Library.Primitive i_img_ll;
	static Microsoft.SmallBasic.Library.Primitive cactions;
	static Microsoft.SmallBasic.Library.Primitive kdlk;
	static Microsoft.SmallBasic.Library.Primitive kulk;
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
	static Microsoft.SmallBasic.Library.Primitive i_odren;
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
	static Microsoft.SmallBasic.Library.Primitive tmpobnbm;
	static Microsoft.SmallBasic.Library.Primitive blockplace_x;
	static Microsoft.SmallBasic.Library.Primitive blockplace_y;
	static internal void _Main()
	{
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();

		
		/* SET */
		dir = Microsoft.SmallBasic.Library.Program.Directory;
		
		/* SET */
		appver = "1.0";
		
		/* SET */
		appnom = "The Block Game";
		
		/* SET */
		apptit = Microsoft.SmallBasic.Library.Text.Append(appnom + (Microsoft.SmallBasic.Library.Primitive)" ", appver);
		
		/* SET */
		cpos = "";
		
		/* SET */
		map = "";
		
		/* SET */
		lbut = "";
		
		/* SET */
		worldp = dir + (Microsoft.SmallBasic.Library.Primitive)"\\world.wld";
		
		/* SET */
		world = "";
		
		/* SET */
		gui = "";
		
		/* SET */
		cgui = 0;
		
		/* SET */
		ingame = "False";
		
		/* SET */
		blocktypes = "";
		
		/* SET */
		gwlkey = "";
		
		/* SET */
		saveworld = "False";
		
		/* SET */
		playerrenderdata = "";
		
		/* SET */
		renderreg = "";
		
		/* SET */
		imglstreg = "";
		
		/* SET */
		nextrenderarr = "";
		
		/* SET */
		keydata = "";
		
		/* SET */
		// Last position of rendering capacity
lpos = "";
		
		/* SET */
		layergen = "";
		
		/* SET */
		layergenerator = "";
		
		/* SET */
		// TEMP
toend = "False";
		
		/* SET */
		pausenow = "False";
		
		/* SET */
		skipnow = "False";
		
		/* SET */
		heldblock = "";
		
		/* SET */
		heldblockobj = "";
		
		/* SET */
		heldbackobj = "";
		
		/* SET */
		heldshown = "";
		
		/* SET */
		heldpos = "";
		
		/* SET */
		heldlm = 0;
		
		/* SET */
		editblockpos = "";
		
		/* SET */
		// used in renderer to load the block in edit mode when ur not sending anything
newblock = "";
		
		/* SET */
		// A BLOCK POSITION THAT THE PLAYER WANT TO MINE
mineblockpos = "";
		
		/* SET */
		// A BLOCK POSITION THAT THE PLAYER WANT TO PLACE
placeblockpos = "";
		
		/* SET */
		useheld = "";
		
		/* SET */
		autosave = "False";
		
		/* SET */
		@not = "True=False;False=True;";
		
		init();
		runtime();
		Microsoft.SmallBasic.Library.Program.End();
			Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}
	
	// INIT FUNCTIONS SETTING EVERYTUNG UP
	static internal void init()
	{
		
		/* SHOW */
		Microsoft.SmallBasic.Library.GraphicsWindow.Show();
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.Title = apptit;
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.CanResize = "False";
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.Width = (Microsoft.SmallBasic.Library.Primitive)850;
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.Height = (Microsoft.SmallBasic.Library.Primitive)480;
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.BackgroundColor = "Gray";
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.FontName = "Consolas";
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.FontSize = (Microsoft.SmallBasic.Library.Primitive)72;
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.FontBold = "True";
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.PenColor = "Red";
		
		/* SET */
		Microsoft.SmallBasic.Library.GraphicsWindow.BrushColor = "Red";
		
		/* SET */
		sptxt = Microsoft.SmallBasic.Library.Shapes.AddText("Quill Forge");
		
		/* CALLSUB */
		// setting position of sptxt shaep on center of screen
Microsoft.SmallBasic.Library.Shapes.Move(sptxt, (Microsoft.SmallBasic.Library.Primitive)850 / (Microsoft.SmallBasic.Library.Primitive)5, (Microsoft.SmallBasic.Library.Primitive)480 / (Microsoft.SmallBasic.Library.Primitive)3);

		
		/* CALLSUB */
		Microsoft.SmallBasic.Library.Program.Delay((Microsoft.SmallBasic.Library.Primitive)500);
		
		/* CALLSUB */
		initgr();
		
		/* CALLSUB */
		Microsoft.SmallBasic.Library.Program.Delay((Microsoft.SmallBasic.Library.Primitive)500);
		
		/* CALLSUB */
		initrunner();
		
		/* CALLSUB */
		Microsoft.SmallBasic.Library.Shapes.HideShape(sptxt);
		}

		// run this at the start for block register , render register and gen layer register etc.
		static internal void initgr()
			{
				
				/* SET */
				// If this cannot be found in any other file
// we use the data stored here.
// 
// CAUTION: When opening an existing or creating a world we increment the 
// whole block world by one.
// 
// NO VALID BLOCK ID CAN BE INT. NO STRING USED IN BY RUNNER ARE OK
blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"placement"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");
				
				/* SET */
				blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"img:#ffffff", Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"image"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");
				
				/* SET */
				blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)1, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air"), (Microsoft.SmallBasic.Library.Primitive)"gravity"), blocktypes, (Microsoft.SmallBasic.Library.Primitive)"air");

				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air_gen", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"name");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"block");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)1, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"start");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)30, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"end");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"weight");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)0, cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"order");
				
				/* SET */
				cgenlayer = Microsoft.SmallBasic.Library.Primitive.SetArrayValue((Microsoft.SmallBasic.Library.Primitive)"air", cgenlayer, (Microsoft.SmallBasic.Library.Primitive)"altblock");
				
				/* SET */
				layergen = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(cgenlayer, layergen, (Microsoft.SmallBasic.Library.Primitive)1);
				
				/* SET */
				cgenlayer = "";
				
				/* SET */
				// The render register when called the renderer will check this register for if this block needs to render if not hide it.
playerrenderdata = "";

				
				/* CALLSUB */
				// Tells program to load playerdat.ply ig.
initgame();
				
				/* IF */
				if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(playerrenderdata == (Microsoft.SmallBasic.Library.Primitive)""))
				{

					
					/* SET */
					playerrenderdata = "img:#18C4D1";
				}
				
				/* IF */
				if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"img:") != "True"))
				{

					
					/* IF */
					if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"\\"), Microsoft.SmallBasic.Library.Text.StartsWith(playerrenderdata, (Microsoft.SmallBasic.Library.Primitive)"\\\\") != "True")))
					{

						
						/* SET */
						playerrenderdata = dir + (Microsoft.SmallBasic.Library.Primitive)playerrenderdata;
					}
					
					/* SET */
					imglstreg = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.ImageList.LoadImage(playerrenderdata), imglstreg, playerrenderdata);
				}

				
				/* SET */
				//  The for i = loop
bttmp = Microsoft.SmallBasic.Library.Array.GetAllIndices(blocktypes);
				
				/* SET */
				//  ^
//  |
//  loop to load all the images at the start
i_img_ll = (Microsoft.SmallBasic.Library.Primitive)1;
				
				/* WHILE */
				while (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(i_img_ll <= Microsoft.SmallBasic.Library.Array.GetItemCount(blocktypes)))
				{

					
					/* IF */
					if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"img:") != "True"))
					{

						
						/* IF */
						if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Primitive.op_And(Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"\\"), Microsoft.SmallBasic.Library.Text.StartsWith(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), (Microsoft.SmallBasic.Library.Primitive)"\\\\") != "True")))
						{

							
							/* SET */
							blocktypes = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.Primitive.SetArrayValue(dir + Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"), blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll));
						}
						
						/* SET */
						// Load the image
imglstreg = Microsoft.SmallBasic.Library.Primitive.SetArrayValue(Microsoft.SmallBasic.Library.ImageList.LoadImage(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image")), imglstreg, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(Microsoft.SmallBasic.Library.Primitive.GetArrayValue(blocktypes, Microsoft.SmallBasic.Library.Primitive.GetArrayValue(bttmp, i_img_ll)), (Microsoft.SmallBasic.Library.Primitive)"image"));
					}
					
					/* SET */
					// increment loop
i_img_ll = i_img_ll + (Microsoft.SmallBasic.Library.Primitive)1;
				}
				
				/* SETS */
				cactions = "";
				
				/* SET */
				kdlk = "";
				
				/* SET */
				kulk = "";
				
				/* SET */
				butd = 0;
				
				/* SET */
				chkdel = "";
				
				/* SET */
				files = "";
				
				/* SET */
				i_filelod = "";
				
				/* SET */
				cfile = "";
				
				/* SET */
				blockfile = "";
				
				/* SET */
				blockfileindx = "";
				
				/* SET */
				j_filelod = "";
				
				/* SET */
				genfile = "";
				
				/* SET */
				genfileindx = "";
				
				/* SETS */
				plyfile = "";
				
				/* SETS */
				clayer = "";
				
				/* SETS */
				clayertmp = "";
				
				/* SETS */
				layergenerator_indx = "";
				
				/* SETS */
				clayerorderset = 0;
				
				/* SETS */
				gendonereg = "";
				
				/* SETS */
				i_gen = 1;
				
				/* SETS */
				j_gen = 0;
				
				/* SETS */
				k_gen = 0;
				
				/* SETS */
				i_gen_1_i = 0;
				
				/* SETS */
				i_gen_1_j = 0;
				
				/* SETS */
				obc = 0;
				
				/* SETS */
				opc = "";
				
				/* SETS */
				renderobjreg = "";
				
				/* SET */
				i_odren = 0;
				
				/* SET */
				i_render_x = 0;
				
				/* SET */
				i_render_y = 0;
				
				/* SET */
				i = 0;
				
				/* SET */
				act_i = 0;

				
				/* SET */
				bttmp = "";
				
				/* SET */
				testcon1 = "";
				
				/* SET */
				//  ^
//  |
//  tmp action name
cactnom = "";
				
				/* SET */
				//   ^
//   |
//   tmp args
cactargs = "";
				
				/* SET */
				testcon2 = 0;
				
				/* SET */
				// TMP VALUES TO HANDLE TRANSITION IN NBM BETWEEN CUSTOM POSITIONS AND GUI POSITIONS
tmpblockpos = "";
				
				/* SET */
				blockedit_x = 0;
				
				/* SET */
				blockedit_y = 0;
				
				/* SET */
				blockmine_x = 0;
				
				/* SET */
				blockmine_y = 0;
				
				/* SET */
				tmpobnbm = 0;
				
				/* SET */
				blockplace_x = 0;
				
				/* SET */
				blockplace_y = 0;
			}
}
