-- A sample database for the SQL Server stand-in: three related tables.
CREATE TABLE Customers (
	CustomerId int IDENTITY(1,1) PRIMARY KEY,
	Name nvarchar(50) NOT NULL,
	City nvarchar(30)
)
GO
CREATE TABLE Products (
	Code nvarchar(20) PRIMARY KEY,
	Title nvarchar(50) NOT NULL,
	Price money NOT NULL
)
GO
CREATE TABLE OrderLines (
	CustomerId int NOT NULL REFERENCES Customers(CustomerId),
	Code nvarchar(20) NOT NULL REFERENCES Products(Code),
	Quantity int NOT NULL,
	PRIMARY KEY (CustomerId, Code)
)
GO
