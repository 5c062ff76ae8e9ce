/*
 * Runs queued scripted actions against the game state. Action lists move from the "actions_i"
 * stack onto "actions", then each list is popped and its items are dispatched by lowercased name.
 * Each item is an array with a "name" and an "args" array read by index from 1. Moves hand old and
 * new cells to render() through nextrenderarr, and block actions fill shared variables such as
 * newblock, useheld and the block position strings before calling editblock, mineblock or
 * placeblock. Save and generate copy live state into the world array, and save writes it to the
 * file at worldp.
 */
using Microsoft.SmallBasic.Library;
using Library = Microsoft.SmallBasic.Library;

internal sealed partial class _SmallBasicProgram
{
	/// <summary>
	/// Takes no parameters and returns nothing; it reads and writes shared static fields only. It
	/// runs until both action stacks are empty, so every list queued before the call is handled in
	/// this call.
	/// </summary>
	internal static void act()
	{
		cactions = "";
		// Moving the stack onto a second stack reverses it twice, so lists run in the order they
		// were pushed: pushing A, B, C onto "actions_i" pops C, B, A onto "actions", which then
		// pops A, B, C.
		while (Stack.GetCount("actions_i") > 0)
		{
			Stack.PushValue("actions", Stack.PopValue("actions_i"));
		}
		while (Stack.GetCount("actions") > 0)
		{
			cactions = Stack.PopValue("actions");
			// Items are read by index from 1 up to Array.GetItemCount, so each list is expected to
			// be keyed 1..n with no gaps.
			act_i = 1;
			while (act_i <= Array.GetItemCount(cactions))
			{
				// Both are cleared first so a malformed item cannot inherit the name or arguments
				// of the item before it.
				cactnom = "";
				cactargs = "";
				// Lowercasing makes action names case-insensitive, so "Left" and "LEFT" both match
				// "left".
				cactnom = Text.ConvertToLowerCase(Primitive.GetArrayValue(Primitive.GetArrayValue(cactions, act_i), "name"));
				cactargs = Primitive.GetArrayValue(Primitive.GetArrayValue(cactions, act_i), "args");
				if (cactnom == "position")
				{
					nextrenderarr = "";
					// Teleport only when both coordinates are given and lie in 1..53 for x and
					// 1..30 for y, the same bounds the move actions clamp to; otherwise the item
					// is ignored.
					if (Primitive.GetArrayValue(cactargs, 1) != "" && Primitive.GetArrayValue(cactargs, 2) != "" && Primitive.GetArrayValue(cactargs, 1) > 0 && Primitive.GetArrayValue(cactargs, 1) < 54 && Primitive.GetArrayValue(cactargs, 2) > 0 && Primitive.GetArrayValue(cactargs, 2) < 31)
					{
						// Slot 1 of nextrenderarr holds the cell being left and slot 2 the cell
						// being entered, both as "x,y" strings, so render() can redraw just those
						// two.
						nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
						cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cactargs, 1), cpos, "x");
						cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cactargs, 2), cpos, "y");
						nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
						// Only this action copies the new position into lpos as well as cpos.
						lpos = cpos;
						render();
					}
					// Cleared after rendering so a later render() call does not redraw these cells
					// again.
					nextrenderarr = "";
				}
				else
				{
					if (cactnom == "output")
					{
						// Shows the first argument in a message box titled with apptit, then
						// clears keydata after the box is closed.
						Library.GraphicsWindow.ShowMessage(Primitive.GetArrayValue(cactargs, 1), apptit);
						keydata = "";
					}
					else
					{
						if (cactnom == "generate")
						{
							// The scene and GUI are hidden while the status text is shown, and
							// they are restored once the work is done.
							unrenderall();
							hidegui();
							Library.Shapes.SetText(sptxt, "Regenerating...");
							Library.Shapes.ShowShape(sptxt);
							// The current position is stored before generate() runs, and the map
							// is read only after it, so world gets whatever map generate() leaves.
							world = Primitive.SetArrayValue(cpos, world, "pos");
							generate();
							world = Primitive.SetArrayValue(map, world, "map");
							Library.Shapes.HideShape(sptxt);
							showgui();
							renderall();
						}
						else
						{
							if (cactnom == "save")
							{
								unrenderall();
								hidegui();
								Library.Shapes.SetText(sptxt, "Saving Game...");
								Library.Shapes.ShowShape(sptxt);
								// Copies position, map, held-block display flag, autosave flag,
								// held lock and held block into world, then writes the whole array
								// to the file at worldp.
								world = Primitive.SetArrayValue(cpos, world, "pos");
								world = Primitive.SetArrayValue(map, world, "map");
								world = Primitive.SetArrayValue(heldshown, world, "heldshown");
								world = Primitive.SetArrayValue(autosave, world, "autosave");
								world = Primitive.SetArrayValue(heldlm, world, "heldlock");
								world = Primitive.SetArrayValue(heldblock, world, "held");
								Library.File.WriteContents(worldp, world);
								Library.Shapes.HideShape(sptxt);
								showgui();
								renderall();
							}
							else
							{
								if (cactnom == "pause")
								{
									// Only sets the flag; nothing here waits or stops processing.
									pausenow = "True";
								}
								else
								{
									if (cactnom == "exit")
									{
										// Ends the program at once, so later items in this list
										// and later queued lists never run.
										Library.Program.End();
									}
									else
									{
										if (cactnom == "menu")
										{
											// Switches to GUI 1 and marks the game as not running.
											// The loop here does not stop, so later items in the
											// list are still dispatched.
											unrenderall();
											hidegui();
											cgui = 1;
											ingame = "False";
											skipnow = "True";
										}
										else
										{
											// Three spellings are accepted for each multi-word
											// action name.
											if (cactnom == "setblock" || cactnom == "set_block" || cactnom == "set block")
											{
												// The block name must be a key in blocktypes with a
												// non-empty value, otherwise nothing changes. The
												// edit targets the current position.
												if (Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(cactargs, 1)) != "")
												{
													newblock = Primitive.GetArrayValue(cactargs, 1);
													editblockpos = Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y");
													editblock();
												}
											}
											else
											{
												if (cactnom == "setblockat" || cactnom == "set_block_at" || cactnom == "set block at")
												{
													// The block must be known and both coordinates
													// non-empty; the coordinates are passed as given,
													// with no range check here.
													if (Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(cactargs, 1)) != "" && Primitive.GetArrayValue(cactargs, 2) != "" && Primitive.GetArrayValue(cactargs, 3) != "")
													{
														newblock = Primitive.GetArrayValue(cactargs, 1);
														editblockpos = Primitive.GetArrayValue(cactargs, 2) + "," + Primitive.GetArrayValue(cactargs, 3);
														editblock();
													}
												}
												else
												{
													if (cactnom == "left")
													{
														nextrenderarr = "";
														// A missing step count defaults to 1, so a bare
														// "left" moves one cell.
														if (Primitive.GetArrayValue(cactargs, 1) == "")
														{
															cactargs = Primitive.SetArrayValue(1, cactargs, 1);
														}
														nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
														// Clamps x to 1..53. From x=3, "left" 5 gives -2, so
														// x becomes 1. A negative step such as -3 from x=52
														// gives 55, so x becomes 53.
														if (Primitive.GetArrayValue(cpos, "x") - Primitive.GetArrayValue(cactargs, 1) < 1)
														{
															cpos = Primitive.SetArrayValue(1, cpos, "x");
														}
														else
														{
															if (Primitive.GetArrayValue(cpos, "x") - Primitive.GetArrayValue(cactargs, 1) > 53)
															{
																cpos = Primitive.SetArrayValue(53, cpos, "x");
															}
															else
															{
																cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") - Primitive.GetArrayValue(cactargs, 1), cpos, "x");
															}
														}
														nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
														render();
														nextrenderarr = "";
													}
													else
													{
														if (cactnom == "right")
														{
															nextrenderarr = "";
															if (Primitive.GetArrayValue(cactargs, 1) == "")
															{
																cactargs = Primitive.SetArrayValue(1, cactargs, 1);
															}
															nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
															// Same clamp as "left" with the step added: from
															// x=50, "right" 10 gives 60, so x becomes 53.
															if (Primitive.GetArrayValue(cpos, "x") + Primitive.GetArrayValue(cactargs, 1) < 1)
															{
																cpos = Primitive.SetArrayValue(1, cpos, "x");
															}
															else
															{
																if (Primitive.GetArrayValue(cpos, "x") + Primitive.GetArrayValue(cactargs, 1) > 53)
																{
																	cpos = Primitive.SetArrayValue(53, cpos, "x");
																}
																else
																{
																	cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + Primitive.GetArrayValue(cactargs, 1), cpos, "x");
																}
															}
															nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
															render();
															nextrenderarr = "";
														}
														else
														{
															if (cactnom == "up")
															{
																nextrenderarr = "";
																if (Primitive.GetArrayValue(cactargs, 1) == "")
																{
																	cactargs = Primitive.SetArrayValue(1, cactargs, 1);
																}
																nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
																// y is clamped to 1..30 and "up" subtracts from y,
																// so smaller y is higher on the grid.
																if (Primitive.GetArrayValue(cpos, "y") - Primitive.GetArrayValue(cactargs, 1) < 1)
																{
																	cpos = Primitive.SetArrayValue(1, cpos, "y");
																}
																else
																{
																	if (Primitive.GetArrayValue(cpos, "y") - Primitive.GetArrayValue(cactargs, 1) > 30)
																	{
																		cpos = Primitive.SetArrayValue(30, cpos, "y");
																	}
																	else
																	{
																		cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") - Primitive.GetArrayValue(cactargs, 1), cpos, "y");
																	}
																}
																nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
																render();
																nextrenderarr = "";
															}
															else
															{
																if (cactnom == "down")
																{
																	nextrenderarr = "";
																	if (Primitive.GetArrayValue(cactargs, 1) == "")
																	{
																		cactargs = Primitive.SetArrayValue(1, cactargs, 1);
																	}
																	nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 1);
																	// From y=28, "down" 5 gives 33, so y is clamped to
																	// 30.
																	if (Primitive.GetArrayValue(cpos, "y") + Primitive.GetArrayValue(cactargs, 1) < 1)
																	{
																		cpos = Primitive.SetArrayValue(1, cpos, "y");
																	}
																	else
																	{
																		if (Primitive.GetArrayValue(cpos, "y") + Primitive.GetArrayValue(cactargs, 1) > 30)
																		{
																			cpos = Primitive.SetArrayValue(30, cpos, "y");
																		}
																		else
																		{
																			cpos = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "y") + Primitive.GetArrayValue(cactargs, 1), cpos, "y");
																		}
																	}
																	nextrenderarr = Primitive.SetArrayValue(Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y"), nextrenderarr, 2);
																	render();
																	nextrenderarr = "";
																}
																else
																{
																	if (cactnom == "setheldblock" || cactnom == "set held block" || cactnom == "set_held_block")
																	{
																		// A known block becomes the held block and an empty
																		// argument clears it. An unknown non-empty name
																		// leaves it unchanged, but the held display is still
																		// refreshed.
																		if (Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(cactargs, 1)) != "")
																		{
																			heldblock = Primitive.GetArrayValue(cactargs, 1);
																		}
																		else
																		{
																			if (Primitive.GetArrayValue(cactargs, 1) == "")
																			{
																				heldblock = "";
																			}
																		}
																		updaterenderheld();
																	}
																	else
																	{
																		if (cactnom == "mineat" || cactnom == "mine at" || cactnom == "mine_at")
																		{
																			// testcon1 and testcon2 are "True" when a coordinate
																			// is missing or out of range. Here x may be 0..53
																			// and y 0..30, so 0 is accepted, unlike the position
																			// action.
																			if (Primitive.GetArrayValue(cactargs, 1) == "" || Primitive.GetArrayValue(cactargs, 1) < 0 || Primitive.GetArrayValue(cactargs, 1) > 53)
																			{
																				testcon1 = "True";
																			}
																			else
																			{
																				testcon1 = "False";
																			}
																			if (Primitive.GetArrayValue(cactargs, 2) == "" || Primitive.GetArrayValue(cactargs, 2) < 0 || Primitive.GetArrayValue(cactargs, 2) > 30)
																			{
																				testcon2 = "True";
																			}
																			else
																			{
																				testcon2 = "False";
																			}
																			if (!(testcon1 == "True" || testcon2 == "True"))
																			{
																				// useheld is "False" only when the third argument is
																				// exactly "True"; any other value, including empty,
																				// gives "True".
																				if (Primitive.GetArrayValue(cactargs, 3) != "True")
																				{
																					useheld = "True";
																				}
																				else
																				{
																					useheld = "False";
																				}
																				mineblockpos = Primitive.GetArrayValue(cactargs, 1) + "," + Primitive.GetArrayValue(cactargs, 2);
																				mineblock();
																			}
																		}
																		else
																		{
																			if (cactnom == "placeat" || cactnom == "place at" || cactnom == "place_at")
																			{
																				if (Primitive.GetArrayValue(cactargs, 1) == "" || Primitive.GetArrayValue(cactargs, 1) < 0 || Primitive.GetArrayValue(cactargs, 1) > 53)
																				{
																					testcon1 = "True";
																				}
																				else
																				{
																					testcon1 = "False";
																				}
																				if (Primitive.GetArrayValue(cactargs, 2) == "" || Primitive.GetArrayValue(cactargs, 2) < 0 || Primitive.GetArrayValue(cactargs, 2) > 30)
																				{
																					testcon2 = "True";
																				}
																				else
																				{
																					testcon2 = "False";
																				}
																				if (!(testcon1 == "True" || testcon2 == "True"))
																				{
																					// A missing or unknown block name in the third
																					// argument falls back to useheld = "True". A known
																					// name sets useheld = "False" and newblock to that
																					// name.
																					if (Primitive.GetArrayValue(cactargs, 3) == "" || Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(cactargs, 3)) == "")
																					{
																						useheld = "True";
																					}
																					else
																					{
																						useheld = "False";
																						newblock = Primitive.GetArrayValue(cactargs, 3);
																					}
																					placeblockpos = Primitive.GetArrayValue(cactargs, 1) + "," + Primitive.GetArrayValue(cactargs, 2);
																					placeblock();
																				}
																			}
																			else
																			{
																				if (cactnom == "mine" || cactnom == "place")
																				{
																					tmpblockpos = "";
																					// With && binding tighter than ||, useheld is "True"
																					// if the second argument is empty, if a place names
																					// an unknown block, or if a mine has anything but
																					// "True" there.
																					if (Primitive.GetArrayValue(cactargs, 2) == "" || cactnom == "place" && Primitive.GetArrayValue(blocktypes, Primitive.GetArrayValue(cactargs, 2)) == "" || cactnom == "mine" && Primitive.GetArrayValue(cactargs, 2) != "True")
																					{
																						useheld = "True";
																					}
																					else
																					{
																						useheld = "False";
																						if (cactnom == "place")
																						{
																							newblock = Primitive.GetArrayValue(cactargs, 2);
																						}
																					}
																					// The first argument picks a cell around cpos: 0 is
																					// the cell itself, 1 is directly above (y-1), and 2
																					// to 8 go clockwise through above-right, right,
																					// below-right, below, below-left, left and
																					// above-left.
																					if (Primitive.GetArrayValue(cactargs, 1) == 0)
																					{
																						tmpblockpos = Primitive.GetArrayValue(cpos, "x") + "," + Primitive.GetArrayValue(cpos, "y");
																					}
																					else
																					{
																						if (Primitive.GetArrayValue(cactargs, 1) == 1)
																						{
																							tmpblockpos = Primitive.GetArrayValue(cpos, "x") + "," + (Primitive.GetArrayValue(cpos, "y") - 1);
																						}
																						else
																						{
																							if (Primitive.GetArrayValue(cactargs, 1) == 2)
																							{
																								// Both operands are numbers, so the + adds before
																								// the "," is appended: with x=5 and y=7, direction 2
																								// gives "6,6".
																								tmpblockpos = Primitive.GetArrayValue(cpos, "x") + 1 + "," + (Primitive.GetArrayValue(cpos, "y") - 1);
																							}
																							else
																							{
																								if (Primitive.GetArrayValue(cactargs, 1) == 3)
																								{
																									tmpblockpos = Primitive.GetArrayValue(cpos, "x") + 1 + "," + Primitive.GetArrayValue(cpos, "y");
																								}
																								else
																								{
																									if (Primitive.GetArrayValue(cactargs, 1) == 4)
																									{
																										tmpblockpos = Primitive.GetArrayValue(cpos, "x") + 1 + "," + (Primitive.GetArrayValue(cpos, "y") + 1);
																									}
																									else
																									{
																										if (Primitive.GetArrayValue(cactargs, 1) == 5)
																										{
																											tmpblockpos = Primitive.GetArrayValue(cpos, "x") + "," + (Primitive.GetArrayValue(cpos, "y") + 1);
																										}
																										else
																										{
																											if (Primitive.GetArrayValue(cactargs, 1) == 6)
																											{
																												tmpblockpos = Primitive.GetArrayValue(cpos, "x") - 1 + "," + (Primitive.GetArrayValue(cpos, "y") + 1);
																											}
																											else
																											{
																												if (Primitive.GetArrayValue(cactargs, 1) == 7)
																												{
																													tmpblockpos = Primitive.GetArrayValue(cpos, "x") - 1 + "," + Primitive.GetArrayValue(cpos, "y");
																												}
																												else
																												{
																													if (Primitive.GetArrayValue(cactargs, 1) == 8)
																													{
																														// Any other direction value, such as 9, leaves
																														// tmpblockpos as the empty string set above, and
																														// that empty position is still passed on below.
																														tmpblockpos = Primitive.GetArrayValue(cpos, "x") - 1 + "," + (Primitive.GetArrayValue(cpos, "y") - 1);
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																					// The chosen cell goes into the position variable
																					// that mineblock or placeblock reads.
																					if (cactnom == "mine")
																					{
																						mineblockpos = tmpblockpos;
																						mineblock();
																					}
																					else
																					{
																						placeblockpos = tmpblockpos;
																						placeblock();
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// The index advances after every item, whether or not it matched a known name.
				act_i += 1;
			}
		}
	}
}
