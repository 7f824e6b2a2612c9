/*
 * Holds one tile-grid cell and a used flag that both constructors clear; with no arguments the
 * cell is row 5, column 9.
 */
namespace BriraVo.Levels.Arenas {
    public class MapCoordinate {
        public int row, col;
        public bool used;

        public MapCoordinate ( ) {
            row = 5;
            col = 9;
            used = false;
        }

        public MapCoordinate ( int row, int col ) {
            this.row = row;
            this.col = col;
            used = false;
        }
    }
}
