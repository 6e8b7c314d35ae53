/*
 * Detects four in a row for one player on a three-dimensional board. The goban array holds which
 * player occupies each cell, 0 after construction or reset. The parallel junban array holds a
 * value per cell that is copied into win1–win4 for the four cells of a found line; both arrays are
 * public and filled by callers. check tries every cell as the start of a line and, for each, calls
 * thirteen helpers that each test one direction, returning the player on the first match and -1
 * otherwise. The thirteen directions cover every line direction once up to sign, so every line of
 * four is found from one of its two ends.
 */
namespace _3D4moku
{
    public class hantei
    {
        /// <summary>
        /// Board size along the first, second and third array index; set once by the constructor
        /// and used as exclusive upper bounds in every helper's range check.
        /// </summary>
        private int YOKO;
        private int TATE;
        private int TAKASA;

        /// <summary>
        /// Cell owner per position; 0 matches no player, since check only compares against the
        /// numbers 1 to 4 it derives from PlayerIndex.
        /// </summary>
        public int[, ,] goban;
        /// <summary>
        /// Per-cell value with the same shape as goban; the helpers never read it to decide a
        /// match, only copy it into win1–win4.
        /// </summary>
        public int[, ,] junban;

        /// <summary>
        /// The junban values of the first to fourth cell of the last line tested, counted from the
        /// start cell along the direction. They are only meaningful after check returns a player:
        /// after a miss they can keep values from a partial match, because most helpers write them
        /// cell by cell before knowing that all four match.
        /// </summary>
        public int win1;
        public int win2;
        public int win3;
        public int win4;

        /// <summary>
        /// Creates both arrays with the given sizes; a negative size throws when the arrays are
        /// allocated, and a zero size gives an empty board on which check always returns -1 because
        /// its loops never run.
        /// </summary>
        public hantei(int yoko, int tate, int takasa)
        {
            YOKO = yoko;
            TATE = tate;
            TAKASA = takasa;

            goban = new int[YOKO, TATE, TAKASA];
            junban = new int[YOKO, TATE, TAKASA];

            // Sets every cell of both arrays to 0, the same state reset produces.
            for (int i = 0; i < YOKO; i++)
            {
                for (int j = 0; j < TATE; j++)
                {
                    for (int k = 0; k < TAKASA; k++)
                    {
                        goban[i, j, k] = 0;
                        junban[i, j, k] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the board for a new game by setting every cell of goban and junban back to 0; the
        /// dimensions stay as constructed and win1–win4 are left unchanged.
        /// </summary>
        public void reset()
        {
            for (int i = 0; i < YOKO; i++)
            {
                for (int j = 0; j < TATE; j++)
                {
                    for (int k = 0; k < TAKASA; k++)
                    {
                        goban[i, j, k] = 0;
                        junban[i, j, k] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the player number if four of that player's cells lie in a straight line,
        /// otherwise -1. The scan order (first index outermost, then second, then third, then the
        /// helpers in the order below) decides which line ends up in win1–win4 when several exist;
        /// the Debug output names the matching helper by its position in that order.
        /// </summary>
        public int check(Microsoft.Xna.Framework.PlayerIndex Player)
        {
            // PlayerIndex.One is 0, so players One to Four map onto 1 to 4; 0 is never produced,
            // which keeps cells holding 0 from matching.
            int player = (int)Player + 1;

            for (int i = 0; i < YOKO; i++)
            {
                for (int j = 0; j < TATE; j++)
                {
                    for (int k = 0; k < TAKASA; k++)
                    {
                        // Each helper returns either player or -1, so comparing with player is the
                        // success test; the first success ends the whole scan at once.
                        if (check_tate(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("1");
                            return player;
                        }
                        if (check_yoko(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("2");
                            return player;
                        }
                        if (check_miginaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("3");
                            return player;
                        }
                        if (check_hidarinaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("4");
                            return player;
                        }

                        // Helpers from here on step +1 along the third index each time, combined
                        // with steps of 0 or ±1 on the other two indices.
                        if (check_takasa(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("5");
                            return player;
                        }
                        if (check_takasamiginaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("6");
                            return player;
                        }
                        if (check_takasahidarinaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("7");
                            return player;
                        }

                        if (check_takasauenaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("8");
                            return player;
                        }
                        if (check_takasashitananame(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("9");
                            return player;
                        }

                        if (check_takasamigiuenaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("10");
                            return player;
                        }
                        if (check_takasamigishitananame(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("11");
                            return player;
                        }
                        if (check_takasahidariuenaname(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("12");
                            return player;
                        }
                        if (check_takasahidarishitananame(i, j, k, player) == player)
                        {
                            System.Diagnostics.Debug.WriteLine("13");
                            return player;
                        }
                    }
                }
            }

            // No start cell and direction produced four matching cells.
            return -1;
        }

        /// <summary>
        /// Tests four cells stepping +1 on the second index from (yoko, tate, takasa). The bound
        /// check runs first so no index leaves the array: with TATE = 4 only tate = 0 passes,
        /// testing second indices 0 to 3. Each nested test returns -1 at the first non-matching
        /// cell, after the win fields for earlier cells have already been written.
        /// </summary>
        private int check_tate(int yoko, int tate, int takasa, int player)
        {
            if (tate + 3 < TATE)
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];
                    if (goban[yoko, tate + 1, takasa] == player)
                    {
                        win2 = junban[yoko, tate + 1, takasa];
                        if (goban[yoko, tate + 2, takasa] == player)
                        {
                            win3 = junban[yoko, tate + 2, takasa];
                            if (goban[yoko, tate + 3, takasa] == player)
                            {
                                win4 = junban[yoko, tate + 3, takasa];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Same chain as check_tate but stepping +1 on the first index; the start must satisfy yoko
        /// + 3 &lt; YOKO, so YOKO = 5 allows starts 0 and 1.
        /// </summary>
        private int check_yoko(int yoko, int tate, int takasa, int player)
        {
            if (yoko + 3 < YOKO)
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko + 1, tate, takasa] == player)
                    {
                        win2 = junban[yoko + 1, tate, takasa];

                        if (goban[yoko + 2, tate, takasa] == player)
                        {
                            win3 = junban[yoko + 2, tate, takasa];

                            if (goban[yoko + 3, tate, takasa] == player)
                            {
                                win4 = junban[yoko + 3, tate, takasa];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Diagonal within one layer, stepping (+1, +1, 0); both the first and second indices need
        /// room for three more steps.
        /// </summary>
        private int check_miginaname(int yoko, int tate, int takasa, int player)
        {
            if ((yoko + 3 < YOKO) && (tate + 3 < TATE))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko + 1, tate + 1, takasa] == player)
                    {
                        win2 = junban[yoko + 1, tate + 1, takasa];

                        if (goban[yoko + 2, tate + 2, takasa] == player)
                        {
                            win3 = junban[yoko + 2, tate + 2, takasa];

                            if (goban[yoko + 3, tate + 3, takasa] == player)
                            {
                                win4 = junban[yoko + 3, tate + 3, takasa];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// The other diagonal within a layer, stepping (-1, +1, 0). The first index falls, so the
        /// bound is yoko - 3 &gt;= 0: from yoko = 3 the cells visited have first index 3, 2, 1, 0.
        /// Together with check_miginaname this covers both diagonals of each layer.
        /// </summary>
        private int check_hidarinaname(int yoko, int tate, int takasa, int player)
        {
            if ((yoko - 3 >= 0) && (tate + 3 < TATE))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko - 1, tate + 1, takasa] == player)
                    {
                        win2 = junban[yoko - 1, tate + 1, takasa];

                        if (goban[yoko - 2, tate + 2, takasa] == player)
                        {
                            win3 = junban[yoko - 2, tate + 2, takasa];

                            if (goban[yoko - 3, tate + 3, takasa] == player)
                            {
                                win4 = junban[yoko - 3, tate + 3, takasa];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Straight line along the third index, stepping (0, 0, +1) with the other two indices
        /// fixed.
        /// </summary>
        private int check_takasa(int yoko, int tate, int takasa, int player)
        {
            if (takasa + 3 < TAKASA)
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];
                    if (goban[yoko, tate, takasa + 1] == player)
                    {
                        win2 = junban[yoko, tate, takasa + 1];
                        if (goban[yoko, tate, takasa + 2] == player)
                        {
                            win3 = junban[yoko, tate, takasa + 2];
                            if (goban[yoko, tate, takasa + 3] == player)
                            {
                                win4 = junban[yoko, tate, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Diagonal stepping (+1, 0, +1): first and third indices rise together while the second
        /// stays fixed.
        /// </summary>
        private int check_takasamiginaname(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && ((yoko + 3) < YOKO))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko + 1, tate, takasa + 1] == player)
                    {
                        win2 = junban[yoko + 1, tate, takasa + 1];

                        if (goban[yoko + 2, tate, takasa + 2] == player)
                        {
                            win3 = junban[yoko + 2, tate, takasa + 2];

                            if (goban[yoko + 3, tate, takasa + 3] == player)
                            {
                                win4 = junban[yoko + 3, tate, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;

        }

        /// <summary>
        /// Stepping (-1, 0, +1), the mirror of check_takasamiginaname; the bound 0 &lt;= yoko - 3
        /// is the same condition as yoko &gt;= 3.
        /// </summary>
        private int check_takasahidarinaname(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && ((0 <= yoko - 3)))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko - 1, tate, takasa + 1] == player)
                    {
                        win2 = junban[yoko - 1, tate, takasa + 1];

                        if (goban[yoko - 2, tate, takasa + 2] == player)
                        {
                            win3 = junban[yoko - 2, tate, takasa + 2];

                            if (goban[yoko - 3, tate, takasa + 3] == player)
                            {
                                win4 = junban[yoko - 3, tate, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;

        }

        /// <summary>
        /// Stepping (0, +1, +1): second and third indices rise together while the first stays
        /// fixed.
        /// </summary>
        private int check_takasauenaname(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate + 3 < TATE))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko, tate + 1, takasa + 1] == player)
                    {
                        win2 = junban[yoko, tate + 1, takasa + 1];

                        if (goban[yoko, tate + 2, takasa + 2] == player)
                        {
                            win3 = junban[yoko, tate + 2, takasa + 2];

                            if (goban[yoko, tate + 3, takasa + 3] == player)
                            {
                                win4 = junban[yoko, tate + 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Stepping (0, -1, +1), so a start needs tate &gt;= 3. Searching only upward on the third
        /// index is enough because the direction (0, +1, -1) is the same line read from its other
        /// end.
        /// </summary>
        private int check_takasashitananame(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate - 3 >= 0))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko, tate - 1, takasa + 1] == player)
                    {
                        win2 = junban[yoko, tate - 1, takasa + 1];

                        if (goban[yoko, tate - 2, takasa + 2] == player)
                        {
                            win3 = junban[yoko, tate - 2, takasa + 2];

                            if (goban[yoko, tate - 3, takasa + 3] == player)
                            {
                                win4 = junban[yoko, tate - 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Space diagonal stepping (+1, +1, +1); all three indices need room, so on a 4×4×4 board
        /// only the start (0, 0, 0) passes the bound.
        /// </summary>
        private int check_takasamigiuenaname(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate + 3 < TATE) && (yoko + 3 < YOKO))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko + 1, tate + 1, takasa + 1] == player)
                    {
                        win2 = junban[yoko + 1, tate + 1, takasa + 1];

                        if (goban[yoko + 2, tate + 2, takasa + 2] == player)
                        {
                            win3 = junban[yoko + 2, tate + 2, takasa + 2];

                            if (goban[yoko + 3, tate + 3, takasa + 3] == player)
                            {
                                win4 = junban[yoko + 3, tate + 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Space diagonal stepping (+1, -1, +1); a start needs yoko + 3 &lt; YOKO, tate &gt;= 3 and
        /// takasa + 3 &lt; TAKASA, so on a 4×4×4 board only (0, 3, 0) passes.
        /// </summary>
        private int check_takasamigishitananame(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate - 3 >= 0) && (yoko + 3 < YOKO))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko + 1, tate - 1, takasa + 1] == player)
                    {
                        win2 = junban[yoko + 1, tate - 1, takasa + 1];

                        if (goban[yoko + 2, tate - 2, takasa + 2] == player)
                        {
                            win3 = junban[yoko + 2, tate - 2, takasa + 2];

                            if (goban[yoko + 3, tate - 3, takasa + 3] == player)
                            {
                                win4 = junban[yoko + 3, tate - 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Space diagonal stepping (-1, +1, +1); on a 4×4×4 board only the start (3, 0, 0) passes
        /// the bound.
        /// </summary>
        private int check_takasahidariuenaname(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate + 3 < TATE) && (yoko - 3 >= 0))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    win1 = junban[yoko, tate, takasa];

                    if (goban[yoko - 1, tate + 1, takasa + 1] == player)
                    {
                        win2 = junban[yoko - 1, tate + 1, takasa + 1];

                        if (goban[yoko - 2, tate + 2, takasa + 2] == player)
                        {
                            win3 = junban[yoko - 2, tate + 2, takasa + 2];

                            if (goban[yoko - 3, tate + 3, takasa + 3] == player)
                            {
                                win4 = junban[yoko - 3, tate + 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }

        /// <summary>
        /// Last space diagonal, stepping (-1, -1, +1). Unlike the other helpers it checks all four
        /// cells before writing any win field, so a miss here leaves win1–win4 as the earlier
        /// helpers left them.
        /// </summary>
        private int check_takasahidarishitananame(int yoko, int tate, int takasa, int player)
        {
            if ((takasa + 3 < TAKASA) && (tate - 3 >= 0) && (yoko - 3 >= 0))
            {
                if (goban[yoko, tate, takasa] == player)
                {
                    if (goban[yoko - 1, tate - 1, takasa + 1] == player)
                    {
                        if (goban[yoko - 2, tate - 2, takasa + 2] == player)
                        {
                            if (goban[yoko - 3, tate - 3, takasa + 3] == player)
                            {
                                // Copied only after all four cells matched, in order from the
                                // start cell.
                                win1 = junban[yoko, tate, takasa];
                                win2 = junban[yoko - 1, tate - 1, takasa + 1];
                                win3 = junban[yoko - 2, tate - 2, takasa + 2];
                                win4 = junban[yoko - 3, tate - 3, takasa + 3];
                                return player;
                            }
                            else return -1;
                        }
                        else return -1;
                    }
                    else return -1;
                }
                else return -1;
            }
            else return -1;
        }
    }
}
