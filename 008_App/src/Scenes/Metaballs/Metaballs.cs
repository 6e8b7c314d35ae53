/*
 * Animates a set of balls inside the cube from -1 to 1 and builds a triangle mesh of their summed
 * inverse-square energy field at a fixed level using marching cubes. Rather than scanning the
 * whole grid, the mesh grows outward from each ball's voxel by flood fill. Update moves the balls,
 * uploads the mesh built during the previous Update into the GPU buffers, and then rebuilds the
 * CPU vertex and index arrays, so the drawn mesh lags the balls by one update. Grid-point energies
 * and voxel status flags are cleared on each rebuild and shared by the fill helpers. Bind and
 * Render skip all work when the last upload had no indices.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Microsoft.Xna.Framework.Graphics;

using Engine.Util;
using Engine.Graphics;

using Microsoft.Xna.Framework;
using Semaphore = System.Threading.Semaphore;

namespace App.Scenes.Metaballs
{
	public class Metaballs : IRenderable, IDisposable
	{
		private DynamicVertexBuffer _vertexBuffer;
		private DynamicIndexBuffer _indexBuffer;
		private VertexDeclaration _vertexDecl;

		private float _level;
		private int _numBalls;
		private int _gridSize;

		/// <summary>
		/// These counts cover the entries of _vertices and _indices written by the rebuild in
		/// progress; UpdateBuffers resets them to 0.
		/// </summary>
		private volatile int _numVertices;
		private volatile int _numIndices;
		private volatile ushort[] _indices;
		private volatile VertexPositionNormalTexture[] _vertices;

		/// <summary>
		/// Each ball has a position, a velocity, a target point a that it steers toward, a
		/// countdown timeLeft until it picks a new target, and a mass m used as its field strength.
		/// </summary>
		public volatile Ball[] _balls;
		private Random _rand;

		/// <summary>
		/// This is a stack of voxel coordinates stored as x,y,z triples; its capacity is
		/// _maxOpenVoxels triples and doubles when full.
		/// </summary>
		private int _maxOpenVoxels;
		private int _numOpenVoxels;
		private int[] _openVoxels;

		/// <summary>
		/// There is one energy per grid point, (gridSize+1)^3 in all, and each is valid only while
		/// its _gridPointStatus entry is 1. Voxel status is 0 when unvisited, 1 when computed and 2
		/// when queued on the open stack.
		/// </summary>
		private float[] _gridEnergys;
		private sbyte[] _gridPointStatus;
		private sbyte[] _gridVoxelStatus;

		private float _lastTime;

		/// <summary>
		/// The grid spans 2 units per axis, so a gridSize of 20 gives voxels 0.1 wide.
		/// </summary>
		private float _voxelSize;

		private bool _forceCull;

		/// <summary>
		/// These are the counts actually uploaded to the GPU buffers and used by Render; they are
		/// kept apart from the counts being rebuilt.
		/// </summary>
		private volatile int _renderVertices;
		private volatile int _renderIndices;

		public float StartOffset { get; set; }
		public float TimeMultiplier { get; set; }

		/// <summary>
		/// The getter reads only the first ball, so it needs at least one ball; the setter gives
		/// every ball the same mass.
		/// </summary>
		public float Mass
		{
			get { return _balls[0].m; }
			set
			{
				for (int i = 0; i < _numBalls; i++)
				{
					_balls[i].m = value;
				}
			}
		}

		public Matrix WorldMatrix { get; set; }
		public BoundingSphere ModelBound { get; private set; }

		/// <summary>
		/// Prints the current GPU buffer capacities, measured in vertices and then in indices.
		/// </summary>
		public void Print(){
			System.Console.WriteLine(_vertexBuffer.SizeInBytes/VertexPositionNormalTexture.SizeInBytes);
			System.Console.WriteLine(_indexBuffer.SizeInBytes/ sizeof(ushort));
		}
		private PersistentThread<int> thread;

		/// <summary>
		/// Needs Renderer.Singleton to have a device before construction, because the buffers are
		/// created here.
		/// </summary>
		public Metaballs(int gridSize, int numBalls)
		{
			MarchingCubes.BuildTables();

			this.TimeMultiplier = 1;

			ModelBound = new BoundingSphere(Vector3.Zero, 1);

			// Create grid and balls
			_level = 100.0f;
			_gridSize = gridSize;
			_numBalls = numBalls;

			_balls = new Ball[_numBalls];

			_maxOpenVoxels = 32;
			_numOpenVoxels = 0;
			// The three ints per open voxel hold its x, y and z indices.
			_openVoxels = new int[_maxOpenVoxels * 3];

			_rand = new Random();

			for (int i = 0; i < _numBalls; i++)
			{
				_balls[i].pos = Vector3.Zero;
				_balls[i].velocity = Vector3.Zero;

				// Each target component is (r*2-1)/2 for r in [0,1), which gives a value in [-0.5,
				// 0.5).
				_balls[i].a = new Vector3((float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f,
				 						(float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f,
				 						(float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f  );
				_balls[i].timeLeft = (float)_rand.NextDouble();
				_balls[i].m = 0.75f;
			}

			_voxelSize = 2.0f / _gridSize;
			int pointDim = _gridSize + 1;
			_gridEnergys = new float[pointDim * pointDim * pointDim];
			_gridPointStatus = new sbyte[pointDim * pointDim * pointDim];
			_gridVoxelStatus = new sbyte[_gridSize * _gridSize * _gridSize];

			// The field initializers run before this body, so these arrays start at 15000 indices
			// and 12000 vertices.
			_indices = new ushort[MaxIndices];
			_vertices = new VertexPositionNormalTexture[MaxVertices];

			// Create VertexBuffer, IndexBuffer and VertexDeclaration
			_vertexDecl = new VertexDeclaration(Renderer.Singleton.Device,
								VertexPositionNormalTexture.VertexElements);

			_vertexBuffer = new DynamicVertexBuffer(Renderer.Singleton.Device,
								VertexPositionNormalTexture.SizeInBytes * MaxVertices,
								BufferUsage.WriteOnly);

			_indexBuffer = new DynamicIndexBuffer(Renderer.Singleton.Device, typeof(ushort),
				MaxIndices, BufferUsage.WriteOnly);


		}

		public void Dispose()
		{
			Prelude.Dispose(ref _vertexBuffer);
			Prelude.Dispose(ref _indexBuffer);
			Prelude.Dispose(ref _vertexDecl);
		}

		public void Bind(RenderPass pass)
		{
			if (_forceCull){
				return;
			}
			GraphicsDevice device = Renderer.Singleton.Device;
			device.VertexDeclaration = _vertexDecl;
			device.Indices = _indexBuffer;
			device.Vertices[0].SetSource(_vertexBuffer, 0, VertexPositionNormalTexture.SizeInBytes);
		}

		private int MaxIndices = 15000;
		private int MaxVertices = 12000;
		private bool _firstTime = true;

		/// <summary>
		/// Draws _renderIndices/3 triangles from the buffers set in Bind.
		/// </summary>
		public void Render(RenderPass pass)
		{
			if (_forceCull){
				return;
			}
			Renderer.Singleton.Device.DrawIndexedPrimitives(PrimitiveType.TriangleList,
			         0, 0, _renderVertices, 0, _renderIndices / 3);
		}

		public void Unbind(RenderPass pass)
		{
		}

		/// <summary>
		/// The clock is shifted by StartOffset, held at 0 before that, and then scaled; with
		/// StartOffset 5 and TimeMultiplier 2, a totalTime of 6 becomes 2.
		/// </summary>
		public void Update(float totalTime)
		{	
			totalTime = Math.Max(0,totalTime-StartOffset);
			totalTime *= TimeMultiplier;

			float dt = totalTime - _lastTime;
			_lastTime = totalTime;



			UpdateBalls(dt);
			LoadBuffers();
			UpdateBuffers();
		}

		/// <summary>
		/// Each ball accelerates toward its target by 0.1 per unit time and is kept to a speed of
		/// at most 0.2. When its timer runs out it picks a new random target and timer.
		/// </summary>
		private void UpdateBalls(float dt)
		{
			for (int i = 0; i < _numBalls; i++)
			{
				_balls[i].pos = _balls[i].pos + dt * _balls[i].velocity;
				_balls[i].timeLeft -= dt;
				if (_balls[i].timeLeft < 0.0f)
				{
					_balls[i].timeLeft = (float)_rand.NextDouble();
					_balls[i].a = new Vector3((float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f,
						(float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f,
						(float)(_rand.NextDouble() * 2.0 - 1.0) / 2.0f);
				}

				Vector3 dir = _balls[i].a - _balls[i].pos;
				dir.Normalize();
				_balls[i].velocity += 0.1f * dt * dir;

				float speedSq = _balls[i].velocity.LengthSquared();
				if (speedSq > 0.04f)
				{
					// For example, a speed of 0.4 gives speedSq 0.16, which is above 0.04; the
					// inverse length is 2.5, so the velocity is scaled by 0.5 down to 0.2.
					speedSq = 1.0f / (float)Math.Sqrt(speedSq);
					_balls[i].velocity = 0.2f * speedSq * _balls[i].velocity;
				}

				// The clamps keep each ball at least one voxel inside every face and zero the
				// velocity along any clamped axis. This keeps the start voxel computed in
				// UpdateBuffers inside the grid.
				if (_balls[i].pos.X < -1.0f + _voxelSize)
				{
					_balls[i].pos.X = -1.0f + _voxelSize;
					_balls[i].velocity.X = 0;
				}
				if (_balls[i].pos.X > 1.0f - _voxelSize)
				{
					_balls[i].pos.X = 1.0f - _voxelSize;
					_balls[i].velocity.X = 0;
				}
				if (_balls[i].pos.Y < -1.0f + _voxelSize)
				{
					_balls[i].pos.Y = -1.0f + _voxelSize;
					_balls[i].velocity.Y = 0;
				}
				if (_balls[i].pos.Y > 1.0f - _voxelSize)
				{
					_balls[i].pos.Y = 1.0f - _voxelSize;
					_balls[i].velocity.Y = 0;
				}
				if (_balls[i].pos.Z < -1.0f + _voxelSize)
				{
					_balls[i].pos.Z = -1.0f + _voxelSize;
					_balls[i].velocity.Z = 0;
				}
				if (_balls[i].pos.Z > 1.0f - _voxelSize)
				{
					_balls[i].pos.Z = 1.0f - _voxelSize;
					_balls[i].velocity.Z = 0;
				}
			}

		}

		private void UpdateBuffers()
		{
			// Compute grid
			_numVertices = 0;
			_numIndices = 0;
			for (int j = 0; j < _gridPointStatus.Length; j++)
			{
				_gridPointStatus[j] = 0;
			}
			for (int j = 0; j < _gridVoxelStatus.Length; j++)
			{
				_gridVoxelStatus[j] = 0;
			}
			int ncase = 0;
			for (int j = 0; j < _numBalls; j++)
			{
				// This maps a position to the nearest grid index; with a voxelSize of 0.1, an X of
				// 0.23 gives 12.3 + 0.5, which truncates to 12.
				int gx = (int)((_balls[j].pos.X + 1.0f) / _voxelSize + 0.5f);
				int gy = (int)((_balls[j].pos.Y + 1.0f) / _voxelSize + 0.5f);
				int gz = (int)((_balls[j].pos.Z + 1.0f) / _voxelSize + 0.5f);

				bool done = false;
				// Walks down in z while the voxel is case 0xff, meaning all eight corners are
				// above the level, to find a voxel crossed by the surface. The walk ends by voxel
				// z = 0 at the latest, because corners on the z = 0 face have zero energy.
				while (true)
				{
					// A voxel already computed was reached by an earlier ball's fill, so this ball
					// adds nothing new.
					if (IsGridVoxelComputed(gx, gy, gz))
					{
						done = true;
						break;
					}
					ncase = ComputeGridVoxel(gx, gy, gz);
					if (ncase < 0xff)
					{
						break;
					}
					else
					{
						gz--;
					}
				}
				if (!done)
				{
					AddNeighboursToList(ncase, gx, gy, gz);
					// Depth-first fill: each popped voxel is polygonized, and its table-selected
					// neighbours are pushed unless they are already computed or queued.
					while (_numOpenVoxels > 0)
					{
						_numOpenVoxels--;
						gx = _openVoxels[_numOpenVoxels * 3 + 0];
						gy = _openVoxels[_numOpenVoxels * 3 + 1];
						gz = _openVoxels[_numOpenVoxels * 3 + 2];
						ncase = ComputeGridVoxel(gx, gy, gz);
						AddNeighboursToList(ncase, gx, gy, gz);
					}
				}
			}
		}

		/// <summary>
		/// Uploads the mesh from the previous rebuild; when nothing was produced it sets _forceCull
		/// and keeps the old buffers untouched.
		/// </summary>
		private void LoadBuffers()
		{

			if (_numIndices == 0){
				_forceCull = true;
				return;
			}
			_forceCull = false;

			int bytesVertices = _numVertices * VertexPositionNormalTexture.SizeInBytes;
			// A buffer that is too small is replaced by one twice the needed size; for example,
			// 5000 vertices of 32 bytes each need 160000 bytes, so 320000 are allocated.
			if (_vertexBuffer.SizeInBytes < bytesVertices)
			{
				_vertexBuffer.Dispose();
				_vertexBuffer = new DynamicVertexBuffer(Renderer.Singleton.Device,
					bytesVertices * 2, BufferUsage.WriteOnly);
			}
			int bytesIndices = _numIndices * sizeof(ushort);
			if (_indexBuffer.SizeInBytes < bytesIndices)
			{
				_indexBuffer.Dispose();
				_indexBuffer = new DynamicIndexBuffer(Renderer.Singleton.Device,
					bytesIndices * 2, BufferUsage.WriteOnly, IndexElementSize.SixteenBits);
				
			}
			_vertexBuffer.SetData(0, _vertices, 0, _numVertices, VertexPositionNormalTexture.SizeInBytes, SetDataOptions.Discard);
			_indexBuffer.SetData(0, _indices, 0, _numIndices, SetDataOptions.Discard);
			
			_renderVertices = _numVertices;
			_renderIndices = _numIndices;
		}

		/// <summary>
		/// Bits 0 to 5 of the neighbour mask select the +x, -x, +y, -y, +z and -z neighbours, in
		/// that order.
		/// </summary>
		private void AddNeighboursToList(int ncase, int x, int y, int z)
		{
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 0)) != 0)
			{
				AddNeighbor(x + 1, y + 0, z + 0);
			}
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 1)) != 0)
			{
				AddNeighbor(x - 1, y + 0, z + 0);
			}
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 2)) != 0)
			{
				AddNeighbor(x + 0, y + 1, z + 0);
			}
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 3)) != 0)
			{
				AddNeighbor(x + 0, y - 1, z + 0);
			}
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 4)) != 0)
			{
				AddNeighbor(x + 0, y + 0, z + 1);
			}
			if ((MarchingCubes.CubeNeighbors[ncase] & (1 << 5)) != 0)
			{
				AddNeighbor(x + 0, y + 0, z - 1);
			}
		}

		private void AddNeighbor(int x, int y, int z)
		{
			if (IsGridVoxelComputed(x,y,z) || IsGridVoxelInList(x,y,z))
			{
				return;
			}

			// The stack doubles and keeps its existing triples when it is full.
			if (_maxOpenVoxels == _numOpenVoxels)
			{
				_maxOpenVoxels *= 2;
				int[] copy = new int[_maxOpenVoxels * 3];
				_openVoxels.CopyTo(copy, 0);
				_openVoxels = copy;
			}
			_openVoxels[_numOpenVoxels * 3 + 0] = x;
			_openVoxels[_numOpenVoxels * 3 + 1] = y;
			_openVoxels[_numOpenVoxels * 3 + 2] = z;

			SetGridVoxelInList(x,y,z);
			_numOpenVoxels++;
		}

		private bool IsGridPointComputed(int x, int y, int z)
		{
			// Grid points are laid out with x fastest, then y, then z, over gridSize+1 points per
			// axis.
			int idx = x + y * (_gridSize + 1) + z * (_gridSize + 1) * (_gridSize + 1);
			if (_gridPointStatus[idx] == 1)
			{
				return true;
			}
			return false;
		}

		private bool IsGridVoxelComputed(int x, int y, int z)
		{
			// Voxels use the same layout as grid points but with gridSize per axis.
			int idx = x + y * _gridSize + z * _gridSize * _gridSize;
			if (_gridVoxelStatus[idx] == 1)
			{
				return true;
			}
			return false;
		}

		private bool IsGridVoxelInList(int x, int y, int z)
		{
			int idx = x + y * _gridSize + z * _gridSize * _gridSize;
			if (_gridVoxelStatus[idx] == 2)
			{
				return true;
			}
			return false;
		}

		private void SetGridPointComputed(int x, int y, int z)
		{
			int idx = x + y * (_gridSize + 1) + z * (_gridSize + 1) * (_gridSize + 1);
			_gridPointStatus[idx] = 1;
		}

		private void SetGridVoxelComputed(int x, int y, int z)
		{
			int idx = x + y * _gridSize + z * _gridSize * _gridSize;
			_gridVoxelStatus[idx] = 1;
		}

		private void SetGridVoxelInList(int x, int y, int z)
		{
			int idx = x + y * _gridSize + z * _gridSize * _gridSize;
			_gridVoxelStatus[idx] = 2;
		}

		/// <summary>
		/// Builds the 8-bit case from the corners whose energy is above _level, adds this voxel's
		/// triangles, marks the voxel computed and returns the case. Triangles within one voxel
		/// share vertices through indTriangles, which caches one vertex per cube edge, while
		/// neighbouring voxels each create their own vertices.
		/// </summary>
		private int ComputeGridVoxel(int x, int y, int z)
		{
			float[] vals = new float[8];
			vals[0] = ComputeGridPointEnergy(x + 0, y + 0, z + 0);
			vals[1] = ComputeGridPointEnergy(x + 1, y + 0, z + 0);
			vals[2] = ComputeGridPointEnergy(x + 1, y + 0, z + 1);
			vals[3] = ComputeGridPointEnergy(x + 0, y + 0, z + 1);
			vals[4] = ComputeGridPointEnergy(x + 0, y + 1, z + 0);
			vals[5] = ComputeGridPointEnergy(x + 1, y + 1, z + 0);
			vals[6] = ComputeGridPointEnergy(x + 1, y + 1, z + 1);
			vals[7] = ComputeGridPointEnergy(x + 0, y + 1, z + 1);

			int ncase = 0;
			ncase |= vals[0] > _level ? (1 << 0) : 0;
			ncase |= vals[1] > _level ? (1 << 1) : 0;
			ncase |= vals[2] > _level ? (1 << 2) : 0;
			ncase |= vals[3] > _level ? (1 << 3) : 0;
			ncase |= vals[4] > _level ? (1 << 4) : 0;
			ncase |= vals[5] > _level ? (1 << 5) : 0;
			ncase |= vals[6] > _level ? (1 << 6) : 0;
			ncase |= vals[7] > _level ? (1 << 7) : 0;

			float ox = x * _voxelSize - 1.0f;
			float oy = y * _voxelSize - 1.0f;
			float oz = z * _voxelSize - 1.0f;

			int edge = 0;
			ushort[] indTriangles = { UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue,
									  UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue,
									  UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue,
									  UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue };
			while (true)
			{
				int triangle = MarchingCubes.CubeTriangles[ncase, edge];

				if (triangle == -1)
				{
					break;
				}

				if (indTriangles[triangle] == UInt16.MaxValue)
				{
					indTriangles[triangle] = (ushort)_numVertices;

					// Compute vertex
					int edge0 = MarchingCubes.CubeEdges[triangle, 0];
					int edge1 = MarchingCubes.CubeEdges[triangle, 1];
					// This interpolates along the edge; with corner energies 50 and 150 and a
					// level of 100, t is 0.5, which places the vertex at the edge midpoint.
					float t = ((_level - vals[edge0]) / (vals[edge1] - vals[edge0]));
					_vertices[_numVertices].Position.X = MarchingCubes.CubeVertices[edge0, 0] * (1 - t)
						+ MarchingCubes.CubeVertices[edge1, 0] * t;
					_vertices[_numVertices].Position.Y = MarchingCubes.CubeVertices[edge0, 1] * (1 - t)
						+ MarchingCubes.CubeVertices[edge1, 1] * t;
					_vertices[_numVertices].Position.Z = MarchingCubes.CubeVertices[edge0, 2] * (1 - t)
						+ MarchingCubes.CubeVertices[edge1, 2] * t;
					// Converts the cube-local vertex from the table into world units at this
					// voxel's origin.
					_vertices[_numVertices].Position.X = ox + _vertices[_numVertices].Position.X * _voxelSize;
					_vertices[_numVertices].Position.Y = oy + _vertices[_numVertices].Position.Y * _voxelSize;
					_vertices[_numVertices].Position.Z = oz + _vertices[_numVertices].Position.Z * _voxelSize;
					ComputeNormal(_numVertices);

					_numVertices++;
				}

				// Add index
				_indices[_numIndices] = indTriangles[triangle];
				_numIndices++;

				edge++;
			}
			SetGridVoxelComputed(x, y, z);

			// Buffer resize
			if (_numIndices >= MaxIndices - 30)
			{
				MaxIndices *= 2;

				ushort[] indicesCopy = new ushort[MaxIndices];
				_indices.CopyTo(indicesCopy, 0);
				_indices = indicesCopy;

				MaxVertices *= 2;

				VertexPositionNormalTexture[] verticesCopy = new VertexPositionNormalTexture[MaxVertices];
				_vertices.CopyTo(verticesCopy, 0);
				_vertices = verticesCopy;
			}

			return ncase;
		}

		/// <summary>
		/// Energies are cached per grid point for the whole rebuild. Points on the outer faces are
		/// fixed at 0, so the surface always closes inside the grid.
		/// </summary>
		private float ComputeGridPointEnergy(int x, int y, int z)
		{
			int idx = x + y * (_gridSize + 1) + z * (_gridSize + 1) * (_gridSize + 1);

			if (_gridPointStatus[idx] == 1)
			{
				return _gridEnergys[idx];
			}

			// If edge of grid, don't compute
			if (x == 0 || y == 0 || z == 0 || x == _gridSize || y == _gridSize || z == _gridSize)
			{
				_gridEnergys[idx] = 0.0f;
				_gridPointStatus[idx] = 1;
				return 0.0f;
			}

			// Compute normalized grid position
			float px = x * _voxelSize - 1.0f;
			float py = y * _voxelSize - 1.0f;
			float pz = z * _voxelSize - 1.0f;

			_gridEnergys[idx] = ComputeEnergy(px, py, pz);
			_gridPointStatus[idx] = 1;
			return _gridEnergys[idx];
		}

		private float ComputeEnergy(float px, float py, float pz)
		{
			float energy = 0;

			for (int i = 0; i < _numBalls; i++)
			{
				float distX = _balls[i].pos.X - px;
				float distY = _balls[i].pos.Y - py;
				float distZ = _balls[i].pos.Z - pz;

				float distSq = distX * distX + distY * distY + distZ * distZ;
				// Flooring the squared distance at 0.0001 caps each ball's share at m*10000.
				if (distSq < 0.0001f)
				{
					distSq = 0.0001f;
				}

				// A ball of mass 0.75 at distance 0.1 gives 0.75 / 0.01 = 75. Alone, it reaches
				// the level of 100 at a squared distance of 0.0075, which is a radius of about
				// 0.087.
				energy += _balls[i].m / distSq;
			}

			return energy;
		}

		/// <summary>
		/// Sums 2*m*d/|d|^4 over all balls, where d points from the ball to the vertex. This is the
		/// negated gradient of m/|d|^2, so the normal points away from the balls.
		/// </summary>
		private void ComputeNormal(int idx)
		{
			_vertices[idx].Normal = Vector3.Zero;
			for (int i = 0; i < _numBalls; i++)
			{
				float distX = _vertices[idx].Position.X - _balls[i].pos.X;
				float distY = _vertices[idx].Position.Y - _balls[i].pos.Y;
				float distZ = _vertices[idx].Position.Z - _balls[i].pos.Z;

				float distTotal = distX*distX + distY*distY + distZ*distZ;
				distTotal *= distTotal;
				_vertices[idx].Normal.X += _balls[i].m * distX * 2.0f / distTotal;
				_vertices[idx].Normal.Y += _balls[i].m * distY * 2.0f / distTotal;
				_vertices[idx].Normal.Z += _balls[i].m * distZ * 2.0f / distTotal;
			}
			_vertices[idx].Normal.Normalize();
		}
	}
}
