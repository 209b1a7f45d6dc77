/*
 * Holds a Reversi-style 8x8 position as a stack of 61 board layers, one per move played, so a move
 * writes a new layer and undoing it just steps the turn index back. take copies the current layer
 * into the next, flips the bracketed stones, and then has checktake, through check_player, mark
 * every empty cell where the new side to move can play. The move methods, pass, gameover and both
 * searches read only those marks, so they must be current for player. normthink and allthink
 * search by taking each marked cell, recursing and calling untake, and score with the normnum
 * table or the final stone count. save and load write and read the layers and turn state at one
 * byte per value.
 */
using System;
using System.IO;

class Board
{
	/// <summary>
	/// Shared search settings: minpass is a sentinel below any real score, passnum is the penalty
	/// normthink returns when the side to move has no move, and normnum is a per-cell weight
	/// indexed like xy (row*8+col), with 1000 on the corners and -200 on the cells diagonal to
	/// them.
	/// </summary>
	static Board()
	{
		minpass = -100000000;
		passnum = 100;
		times = 0;
		normnum = new int[64]
		{
			1000, -100, -30, -20, -20, -30, -100, 1000,
			-100, -200, -10, 0, 0, -10, -200, -100,
			-30, -10, 10, 20, 20, 10, -10, -30,
			-20, 0, 20, 0, 0, 20, 0, -20,
			-20, 0, 20, 0, 0, 20, 0, -20,
			-30, -10, 10, 20, 20, 10, -10, -30,
			-100, -200, -10, 0, 0, -10, -200, -100,
			1000, -100, -30, -20, -20, -30, -100, 1000
		};
	}

	private int xy2brd(int trn, int xy)
	{
		return (trn << 6) + xy;
	}

	/// <summary>
	/// Writes only the low 8 bits, and readdata reads them back as a signed byte, so only values
	/// from 0 to 127 come back unchanged.
	/// </summary>
	private void writedata(FileStream fout, int data)
	{
		fout.WriteByte((byte)data);
	}

	private void writedata(FileStream fout, int[] data, int n)
	{
		int i = 0;
		if (i < n)
		{
			do
			{
				fout.WriteByte((byte)data[i]);
				i++;
			}
			while (i < n);
		}
	}

	/// <summary>
	/// Writes n rows of m values, taking row j from offset j*64, the layer stride of borddata; with
	/// m = 64 this writes n whole layers in order.
	/// </summary>
	private void writedata(FileStream fout, int[] data, int n, int m)
	{
		int i;
		int j = 0;
		if (j < n)
		{
			do
			{
				i = 0;
				if (i < m)
				{
					int k = j << 6;
					do
					{
						fout.WriteByte((byte)data[k + i]);
						i++;
					}
					while (i < m);
				}
				j++;
			}
			while (j < n);
		}
	}

	/// <summary>
	/// Sign-extends the byte. At the end of the stream ReadByte returns -1, which comes through as
	/// -1 rather than as an exception.
	/// </summary>
	private int readdata(FileStream fin)
	{
		return (sbyte)fin.ReadByte();
	}

	private void readdata(FileStream fin, int[] data, int n)
	{
		int i = 0;
		if (i < n)
		{
			do
			{
				data[i] = (sbyte)fin.ReadByte();
				i++;
			}
			while (i < n);
		}
	}

	private void readdata(FileStream fin, int[] data, int n, int m)
	{
		int i;
		int j = 0;
		if (j < n)
		{
			do
			{
				i = 0;
				if (i < m)
				{
					int k = j << 6;
					do
					{
						data[k + i] = (sbyte)fin.ReadByte();
						i++;
					}
					while (i < m);
				}
				j++;
			}
			while (j < n);
		}
	}

	/// <summary>
	/// Recomputes bit 4 (value 4), the legal-move mark, on every cell of the current layer for the
	/// side in player; occupied cells only have the mark cleared. It must run after any change to
	/// player or to the layer's stones.
	/// </summary>
	private void checktake()
	{
		int j;
		j = 0;
		int k = turn << 6;
		do
		{
			int l = k + j;
			borddata[l] &= ~4;
			if ((borddata[l] & 3) == 0)
			{
				check_player(j, l);
			}
			j++;
		}
		while (j < 64);
	}

	/// <summary>
	/// Sets bit 4 on cell b0 (the absolute index of board cell xy in the current layer) if placing
	/// player there brackets at least one revplayer stone, and returns at the first direction that
	/// does. Each direction steps p by its offset (-9, -8, -7, -1, +1, +7, +8, +9), while i tracks
	/// the same cell as a 0..63 board index so the walk stops at the edge instead of wrapping into
	/// the next row.
	/// </summary>
	private void check_player(int xy, int b0)
	{
		int row = xy >> 3;
		int col = xy & 7;
		int p;
		int i;
		if ((row > 0) && (col > 0))
		{
			p = b0 - 9;
			if ((borddata[p] & revplayer) != 0)
			{
				// Only walks further when the first opponent cell is off the edge row; otherwise p
				// stays on that opponent stone and the test below fails.
				if (((xy - 9) >> 3) > 0)
				{
					i = p - b0 + xy;
					while (((i & 7) > 0) && ((borddata[p] & revplayer) != 0))
					{
						p -= 9;
						i -= 9;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				// Legal only if the run of opponent stones ends on one of player's own stones; an
				// empty cell, or an opponent stone at the edge, gives no mark.
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if (row > 0)
		{
			p = b0 - 8;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy - 8) >> 3) > 0)
				{
					i = p - b0 + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p -= 8;
						i -= 8;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if ((row > 0) && (col < 7))
		{
			p = b0 - 7;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy - 7) >> 3) > 0)
				{
					i = p - b0 + xy;
					while (((i & 7) < 7) && ((borddata[p] & revplayer) != 0))
					{
						p -= 7;
						i -= 7;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if (col > 0)
		{
			p = b0 - 1;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy - 1) & 7) > 0)
				{
					i = p - b0 + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p -= 1;
						i -= 1;
						if ((i & 7) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if (col < 7)
		{
			p = b0 + 1;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy + 1) % 8) < 7)
				{
					i = p - b0 + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p += 1;
						i += 1;
						if ((i & 7) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if ((row < 7) && (col > 0))
		{
			p = b0 + 7;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy + 7) >> 3) < 7)
				{
					i = p - b0 + xy;
					while (((i & 7) > 0) && ((borddata[p] & revplayer) != 0))
					{
						p += 7;
						i += 7;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if (row < 7)
		{
			p = b0 + 8;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy + 8) >> 3) < 7)
				{
					i = p - b0 + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p += 8;
						i += 8;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
					return;
				}
			}
		}
		if ((row < 7) && (col < 7))
		{
			p = b0 + 9;
			if ((borddata[p] & revplayer) != 0)
			{
				if (((xy + 9) >> 3) < 7)
				{
					i = p - b0 + xy;
					while (((i & 7) < 7) && ((borddata[p] & revplayer) != 0))
					{
						p += 9;
						i += 9;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					borddata[b0] |= 4;
				}
			}
		}
	}

	/// <summary>
	/// Copies every layer, not only the current one, so untake on the copy can step back through
	/// the same history.
	/// </summary>
	public Board(Board brd)
	{
		borddata = new int[3904];
		Array.Copy(brd.borddata, borddata, borddata.Length);
		turn = brd.turn;
		player = brd.player;
		revplayer = brd.revplayer;
	}

	/// <summary>
	/// 61 layers of 64 cells: clean leaves 60 empty cells, and each take fills one, so turn stays
	/// within 0..60 from the start position.
	/// </summary>
	public Board()
	{
		borddata = new int[3904];
		clean();
	}

	public byte[] str2stream(string str)
	{
		int i;
		byte[] result = new byte[str.Length];
		i = 0;
		if (i < str.Length)
		{
			do
			{
				result[i] = (byte)str[i];
				i++;
			}
			while (i < str.Length);
		}
		return result;
	}

	/// <summary>
	/// Returns null for an empty array.
	/// </summary>
	public string stream2str(byte[] str)
	{
		int i;
		string result = null;
		i = 0;
		if (i < str.Length)
		{
			do
			{
				result = result + ("" + ((char)str[i]));
				i++;
			}
			while (i < str.Length);
		}
		return result;
	}

	public int xy2n(int x, int y)
	{
		return (y << 3) + x;
	}

	/// <summary>
	/// Inverse of xy2n: for xy = 29, y = 3 and x = 5.
	/// </summary>
	public void n2xy(int xy, ref int x, ref int y)
	{
		y = xy >> 3;
		x = xy - (y << 3);
	}

	/// <summary>
	/// Hands the move to the other side and refreshes the legal marks for it; the turn layer does
	/// not change.
	/// </summary>
	public void swapplayer()
	{
		int temp = player;
		player = revplayer;
		revplayer = temp;
		checktake();
	}

	/// <summary>
	/// Index is turn*64 + y*8 + x; the flag bits are masked off, leaving 0 for empty or 1 or 2 for
	/// a side.
	/// </summary>
	public int data(int x, int y)
	{
		return borddata[((turn << 3) + y << 3) + x] & 3;
	}

	public int data(int xy)
	{
		return borddata[(turn << 6) + xy] & 3;
	}

	/// <summary>
	/// Raw cell with flags: 4 marks a legal move, 8 a stone placed or flipped by the move that made
	/// this layer, and 0x10 a mover record on cells 1 and 2.
	/// </summary>
	public int realdata(int xy)
	{
		return borddata[(turn << 6) + xy];
	}

	/// <summary>
	/// Side 1 on cells 27 and 36 and side 2 on 28 and 35, with side 1 to move at layer 0; checktake
	/// then marks cells 20, 29, 34 and 43.
	/// </summary>
	public void clean()
	{
		Array.Clear(borddata, 0, borddata.Length);
		borddata[36] = 1;
		borddata[27] = 1;
		borddata[28] = 2;
		borddata[35] = 2;
		turn = 0;
		player = 1;
		revplayer = 2;
		checktake();
	}

	public int take(int x, int y)
	{
		return this.take((y << 3) + x);
	}

	/// <summary>
	/// Plays player at xy only if bit 4 marks it; otherwise it returns 0 and changes nothing. It
	/// walks the directions as check_player does, flips the bracketed stones in layer turn+1, and
	/// returns the flip count; from the start, take(20) flips cell 28 and returns 1.
	/// </summary>
	public int take(int xy)
	{
		int cur = turn;
		if ((borddata[(cur << 6) + xy] & 4) == 0)
		{
			return 0;
		}
		int next = cur + 1;
		int taken = 0;
		int pos = (next << 6) + xy;
		int src = cur << 6;
		int dst = next << 6;
		Array.Clear(borddata, dst, 0x40);
		for (int k = 0; k < 0x40; k++)
		{
			// Masking to the stone leaves the old layer's marks behind for untake and keeps them
			// out of the new layer.
			borddata[dst + k] = borddata[src + k] & 3;
		}
		int row = xy >> 3;
		int col = xy & 7;
		int p;
		int i;
		int n;
		if ((row > 0) && (col > 0))
		{
			p = pos - 9;
			if ((borddata[p] & revplayer) != 0)
			{
				// n counts the cells stepped, the first opponent stone included, so n-1 stones are
				// bracketed when the walk lands on player.
				n = 1;
				if (((xy - 9) >> 3) > 0)
				{
					i = p - pos + xy;
					while (((i & 7) > 0) && ((borddata[p] & revplayer) != 0))
					{
						p -= 9;
						i -= 9;
						n++;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					// Walks back from the bracketing stone toward pos, recolouring the n-1
					// opponent stones and flagging them with 8.
					for (i = n - 1; i > 0; i--)
					{
						p += 9;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if (row > 0)
		{
			p = pos - 8;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy - 8) >> 3) > 0)
				{
					i = p - pos + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p -= 8;
						i -= 8;
						n++;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p += 8;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if ((row > 0) && (col < 7))
		{
			p = pos - 7;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy - 7) >> 3) > 0)
				{
					i = p - pos + xy;
					while (((i & 7) < 7) && ((borddata[p] & revplayer) != 0))
					{
						p -= 7;
						i -= 7;
						n++;
						if ((i >> 3) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p += 7;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if (col > 0)
		{
			p = pos - 1;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy - 1) & 7) > 0)
				{
					i = p - pos + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p--;
						i--;
						n++;
						if ((i & 7) <= 0)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p++;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if (col < 7)
		{
			p = pos + 1;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy + 1) % 8) < 7)
				{
					i = xy + 1;
					while ((borddata[p] & revplayer) != 0)
					{
						p++;
						n++;
						i++;
						if ((i & 7) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p--;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if ((row < 7) && (col > 0))
		{
			p = pos + 7;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy + 7) >> 3) < 7)
				{
					i = p - pos + xy;
					while (((i & 7) > 0) && ((borddata[p] & revplayer) != 0))
					{
						p += 7;
						i += 7;
						n++;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p -= 7;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if (row < 7)
		{
			p = pos + 8;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy + 8) >> 3) < 7)
				{
					i = p - pos + xy;
					while ((borddata[p] & revplayer) != 0)
					{
						p += 8;
						i += 8;
						n++;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p -= 8;
						borddata[p] = player | 8;
					}
				}
			}
		}
		if ((row < 7) && (col < 7))
		{
			p = pos + 9;
			if ((borddata[p] & revplayer) != 0)
			{
				n = 1;
				if (((xy + 9) >> 3) < 7)
				{
					i = p - pos + xy;
					while (((i & 7) < 7) && ((borddata[p] & revplayer) != 0))
					{
						p += 9;
						i += 9;
						n++;
						if ((i >> 3) >= 7)
						{
							break;
						}
					}
				}
				if ((borddata[p] & player) != 0)
				{
					taken += n - 1;
					for (i = n - 1; i > 0; i--)
					{
						p -= 9;
						borddata[p] = player | 8;
					}
				}
			}
		}
		// Turn and sides only change when something was flipped.
		if (taken > 0)
		{
			borddata[pos] = player | 8;
			turn = cur + 1;
			// Sets 0x10 on cell number player (1 or 2) of the layer just left; untake reads this
			// record to restore who moved from it.
			borddata[(cur << 6) + player] |= 0x10;
			int temp = player;
			player = revplayer;
			revplayer = temp;
			checktake();
		}
		return taken;
	}

	public int cantake(int x, int y)
	{
		return (borddata[((turn << 3) + y) * 8 + x] >> 2) & 1;
	}

	public int cantake(int xy)
	{
		return (borddata[(turn << 6) + xy] >> 2) & 1;
	}

	/// <summary>
	/// Steps back one layer without touching any cells, since the older layer still holds its
	/// stones and marks. After take's swap, revplayer is the side that moved, so when its 0x10
	/// record is set it becomes player again. Returns 0 at layer 0.
	/// </summary>
	public int untake()
	{
		if (turn < 1)
		{
			return 0;
		}
		turn--;
		if ((borddata[(turn << 6) + revplayer] & 0x10) != 0)
		{
			player = revplayer;
			revplayer = 3 - player;
		}
		return 1;
	}

	/// <summary>
	/// The layer does not advance, so untake cannot undo a pass.
	/// </summary>
	public int pass()
	{
		int i;
		int temp;
		int index = turn << 6;
		for (i = 0; i < 0x40; i++)
		{
			if ((borddata[i + index] & 4) != 0)
			{
				return 0;
			}
		}
		temp = player;
		player = revplayer;
		revplayer = temp;
		checktake();
		return 1;
	}

	/// <summary>
	/// Leaves player as it was in every case. If the other side can play, swapplayer hands the move
	/// back; if neither side can, the two passes cancel and the method returns 1.
	/// </summary>
	public int gameover()
	{
		if (pass() == 0)
		{
			return 0;
		}
		if (pass() == 0)
		{
			swapplayer();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Side-1 stones minus side-2 stones in the current layer; the start position gives 2 - 2 = 0.
	/// </summary>
	public int count()
	{
		int sum;
		int i;
		int stone;
		int index = turn << 6;
		sum = 0;
		i = 0;
		do
		{
			stone = borddata[i + index] & 3;
			if (stone == 1)
			{
				sum++;
			}
			else if (stone == 2)
			{
				sum--;
			}
			i++;
		}
		while (i < 0x40);
		return sum;
	}

	/// <summary>
	/// Depth-limited negamax. A move scores its normnum weight minus its flips minus 1, plus 1
	/// minus the opponent's best reply when nest &gt; 0. A corner that flips 2 at nest 0 scores
	/// 997. A side with no move returns -100, so a move that leaves no reply gains 101.
	/// </summary>
	public int normthink(int nest)
	{
		int maxi = minpass;
		for (int i = 0; i < 0x40; i++)
		{
			int score = this.take(i);
			if (score != 0)
			{
				times += 1;
				score = normnum[i] - score;
				score--;
				if (nest > 0)
				{
					score += 1 - this.normthink(nest - 1);
				}
				this.untake();
				if (score >= maxi)
				{
					maxi = score;
				}
			}
		}
		if (maxi <= minpass)
		{
			maxi = -passnum;
		}
		return maxi;
	}

	/// <summary>
	/// Exhaustive negamax to the end of the game from player's view. With no move, it searches the
	/// opponent's moves as a pass and negates their best. When neither side can move, the result is
	/// count(), negated when player is 2.
	/// </summary>
	public int allthink()
	{
		int i;
		int maxi = minpass;
		for (i = 0; i < 0x40; i++)
		{
			if (this.take(i) != 0)
			{
				int score = -this.allthink();
				this.untake();
				if (score >= maxi)
				{
					maxi = score;
				}
			}
		}
		if (maxi == minpass)
		{
			// The swap lets take mark and play the opponent's cells; the swap after the loop
			// restores player and its marks.
			int temp = this.player;
			this.player = this.revplayer;
			this.revplayer = temp;
			this.checktake();
			for (i = 0; i < 0x40; i++)
			{
				if (this.take(i) != 0)
				{
					int score = -this.allthink();
					this.untake();
					if (score >= maxi)
					{
						maxi = score;
					}
				}
			}
			temp = this.player;
			this.player = this.revplayer;
			this.revplayer = temp;
			this.checktake();
			if (maxi == minpass)
			{
				if (this.player == 1)
				{
					maxi = this.count();
				}
				else
				{
					maxi = -this.count();
				}
			}
			else
			{
				maxi = -maxi;
			}
		}
		return maxi;
	}

	/// <summary>
	/// Writes 3904 cell bytes, then turn, player, revplayer, xy and keyturn, then a text trailer
	/// line; load reads in this order. Returns 0 if any write throws.
	/// </summary>
	public int save(FileStream fout, ref int xy, ref int keyturn)
	{
		string str = "Neuroth End of Board Data\n";
		try
		{
			this.writedata(fout, borddata, 0x3d, 0x40);
			this.writedata(fout, turn);
			this.writedata(fout, player);
			this.writedata(fout, revplayer);
			this.writedata(fout, xy);
			this.writedata(fout, keyturn);
			fout.Write(this.str2stream(str), 0, str.Length);
		}
		catch (Exception)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Skips up to and including the first newline, then reads save's layout and accepts it only if
	/// the next 7 bytes spell the start of save's trailer. On end of stream, an exception or a
	/// mismatch, it calls clean and returns 0, though xy and keyturn may already be overwritten.
	/// </summary>
	public int load(FileStream fin, ref int xy, ref int keyturn)
	{
		byte[] wk_byte;
		int c;
		string wk_head = "Neuroth";
		wk_byte = new byte[wk_head.Length];
		try
		{
			while (true)
			{
				c = fin.ReadByte();
				if (c == 10)
				{
					break;
				}
				if (c == -1)
				{
					this.clean();
					return 0;
				}
			}
			this.readdata(fin, borddata, 0x3d, 0x40);
			turn = this.readdata(fin);
			player = this.readdata(fin);
			revplayer = this.readdata(fin);
			xy = this.readdata(fin);
			keyturn = this.readdata(fin);
			// A short read leaves zeros in wk_byte, so the comparison below fails.
			fin.Read(wk_byte, 0, wk_byte.Length);
		}
		catch (Exception)
		{
			this.clean();
			return 0;
		}
		if (this.stream2str(wk_byte) != wk_head)
		{
			this.clean();
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// Current layer index: take advances it and untake steps it back.
	/// </summary>
	public int turn;

	public int player;

	public int revplayer;

	/// <summary>
	/// Cell layers: the low two bits hold the stone and the higher bits the flags listed at
	/// realdata.
	/// </summary>
	private int[] borddata;

	/// <summary>
	/// Counts the moves normthink tries across all boards; only the static constructor sets it to
	/// 0.
	/// </summary>
	public static int times;

	public static int[] normnum;

	public static int passnum;

	public static int minpass;
}
