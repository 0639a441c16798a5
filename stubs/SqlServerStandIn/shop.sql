create table Customers (
    CustomerID int identity(1,1) primary key,
    Name nvarchar(100) not null,
    Phone varchar(20) null,
    CountryCode char(2) null
);
create table Products (
    ProductID int not null,
    Name varchar(50) not null,
    Price money not null,
    Discontinued bit not null,
    constraint PK_Products primary key (ProductID)
);
create table Orders (
    OrderID int identity(1,1) not null,
    CustomerID int not null,
    OrderDate datetime not null,
    Total decimal(10,2) null,
    constraint PK_Orders primary key (OrderID),
    constraint FK_Orders_Customers foreign key (CustomerID) references Customers(CustomerID)
);
